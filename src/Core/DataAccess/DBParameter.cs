/*
 * Holds a name, a value and a direction for a database call; all three are set once, in the
 * constructor.
 */
namespace BrariVan.Core.DataAccess
{
    public enum DBParameterType
    {
        /// <summary>
        /// The only direction defined, and the one the two-argument constructor always chooses.
        /// </summary>
        In
    }

    /// <summary>A named value passed to a procedure or a parameterised statement.</summary>
    public class DBParameter
    {
        public DBParameter(string name, object value)
            : this(name, value, DBParameterType.In)
        {
        }

        public DBParameter(string name, object value, DBParameterType parameterType)
        {
            Name = name;
            Value = value;
            ParameterType = parameterType;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public DBParameterType ParameterType { get; private set; }
    }
}
