namespace BrariVan.Utility.Common.Logging
{
    /// <summary>Names the part of the program a log message comes from.</summary>
    public class LoggingCategory
    {
        public LoggingCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
