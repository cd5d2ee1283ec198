using System;

namespace BrariVan.Utility.Common
{
    /// <summary>Measures one traced call, from Log.TraceIn to Log.TraceOut.</summary>
    public class Stopwatch
    {
        private readonly System.Diagnostics.Stopwatch _watch = System.Diagnostics.Stopwatch.StartNew();

        internal TimeSpan Elapsed
        {
            get { return _watch.Elapsed; }
        }
    }
}
