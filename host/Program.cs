/*
 * Runs AssetMonitor.Run on the main thread until Ctrl+C cancels the token it is given.
 */
using System;
using System.Threading;
using BrariVan.Business.Inventory.InventoryImpl;

namespace BrariVan.Host
{
    /// <summary>The start: runs the asset monitor service until Ctrl+C.</summary>
    public static class Program
    {
        public static void Main()
        {
            using (CancellationTokenSource stop = new CancellationTokenSource())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    // Setting Cancel keeps the process alive, so Run can see the token and return
                    // normally.
                    e.Cancel = true;
                    stop.Cancel();
                };
                new AssetMonitor().Run(stop.Token);
            }
        }
    }
}
