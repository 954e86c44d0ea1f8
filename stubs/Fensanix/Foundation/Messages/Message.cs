// Stand-in for the Fensanix WMS messages: a screen's reply (or any call) as a name and its parameters.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Fensanix.Foundation.Messages
{
    /// <summary>
    /// One named value of a message or of a screen's initialization.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public Parameter(string name, Type type, object value) : this(name, type)
        {
            Value = value;
        }

        public string Name { get; private set; }
        public Type Type { get; private set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    /// <summary>
    /// A message named <c>&lt;interface&gt;.&lt;method&gt;</c> with the method's arguments as parameters.
    /// </summary>
    public class Message
    {
        public Message(string name, IList<Parameter> parameters)
        {
            Name = name;
            Parameters = new ReadOnlyCollection<Parameter>(parameters ?? new List<Parameter>());
        }

        public string Name { get; private set; }
        public ReadOnlyCollection<Parameter> Parameters { get; private set; }

        /// <summary>The message (without values) that a call of the interface's method makes.</summary>
        public static Message FromInterfaceMethod(Type interfaceType, string methodName)
        {
            MethodInfo method = interfaceType.GetMethod(methodName);
            if (method == null)
            {
                throw new ArgumentException(string.Format("{0} has no method {1}", interfaceType.FullName, methodName), "methodName");
            }
            return FromCall(method, new object[method.GetParameters().Length]);
        }

        /// <summary>The message that a call of the method with these arguments makes.</summary>
        public static Message FromCall(MethodInfo method, object[] arguments)
        {
            var parameters = method.GetParameters().Select((p, i) => new Parameter(p.Name, p.ParameterType, arguments[i])).ToList();
            return new Message(method.DeclaringType.FullName + "." + method.Name, parameters);
        }

        public override string ToString()
        {
            return Name + "(" + string.Join(", ", Parameters) + ")";
        }
    }
}
