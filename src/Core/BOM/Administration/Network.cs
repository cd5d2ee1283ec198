using System.Collections.Generic;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>A network (NETWORK).</summary>
    public class Network
    {
        public string Name { get; set; }
    }

    public class NetworkCollection : List<Network>
    {
    }

    /// <summary>A network as an asset refers to it.</summary>
    public class NetworkInfo
    {
        public NetworkInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
