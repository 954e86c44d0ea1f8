// Stand-in for the G2 script engine's parameter binders: a named value, read from (and written to) a field of the workflow that owns it.
using System.Reflection;

namespace Fensanix.Foundation.Workflows.Parameters
{
    public interface IParameterBinder
    {
        string Name { get; }
    }

    /// <summary>A named value that a workflow hands to its sub-flow.</summary>
    public class ReadOnlyBinder<T> : IParameterBinder
    {
        private readonly object m_owner;
        private readonly FieldInfo m_field;
        private readonly T m_value;

        /// <summary>A fixed value.</summary>
        public ReadOnlyBinder(string name, T value)
        {
            Name = name;
            m_value = value;
        }

        /// <summary>The value of the owner's field.</summary>
        public ReadOnlyBinder(string name, object owner, string fieldName)
        {
            Name = name;
            m_owner = owner;
            m_field = owner.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public string Name { get; private set; }

        public T Get()
        {
            return m_field == null ? m_value : (T)m_field.GetValue(m_owner);
        }
    }

    /// <summary>A named field of a workflow that its sub-flow reads and writes.</summary>
    public class ReadWriteBinder<T> : ReadOnlyBinder<T>
    {
        public ReadWriteBinder(string name, object owner, string fieldName) : base(name, owner, fieldName)
        {
        }
    }
}
