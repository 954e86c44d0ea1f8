// Stand-in for the Slim device: shows a screen as a console prompt and reads the reply as one typed line.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;

namespace Fensanix.Host
{
    /// <summary>
    /// Prints the screen and its parameters (a data set as its rows, a key as its text), then reads the reply as
    /// <c>Method name=value ...</c>, e.g. <c>Yes</c> or <c>ButtonClicked buttonKey=MSG_BUTTON_CONTAINER</c>.
    /// </summary>
    public class ConsoleDevice : ISessionDevice
    {
        private readonly Func<string, string> m_translate;
        private readonly TextReader m_in;
        private readonly TextWriter m_out;

        public ConsoleDevice(Func<string, string> translate, TextReader input, TextWriter output)
        {
            m_translate = translate;
            m_in = input;
            m_out = output;
        }

        /// <summary>The reply interface of the screen: the type of its [ScreenReplyInterface] property.</summary>
        public static Type GetReplyInterface(Type screenInterface)
        {
            return screenInterface.GetProperties().First(p => p.IsDefined(typeof(ScreenReplyInterfaceAttribute), false)).PropertyType;
        }

        public Message Show(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            m_out.WriteLine("== Screen {0}", screenInterface.Name);
            foreach (Parameter parameter in initializationParameters)
            {
                WriteParameter(parameter);
            }
            MethodInfo[] methods = GetReplyInterface(screenInterface).GetMethods();
            while (true)
            {
                m_out.WriteLine("Reply ({0}):", string.Join(" | ", methods.Select(m => string.Join(" ", new[] { m.Name }.Concat(m.GetParameters().Select(p => p.Name + "=..."))))));
                string line = m_in.ReadLine();
                if (line == null)
                {
                    throw new EndOfStreamException("The device was closed without a reply.");
                }
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                MethodInfo method = methods.FirstOrDefault(m => words.Length > 0 && m.Name == words[0]);
                if (method == null)
                {
                    m_out.WriteLine("Unknown reply: {0}", line);
                    continue;
                }
                object[] arguments = method.GetParameters().Select(p => Argument(p, words)).ToArray();
                return Message.FromCall(method, arguments);
            }
        }

        private static object Argument(ParameterInfo parameter, string[] words)
        {
            string word = words.Skip(1).FirstOrDefault(w => w.StartsWith(parameter.Name + "=", StringComparison.Ordinal));
            if (word == null)
            {
                return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
            }
            return Convert.ChangeType(word.Substring(parameter.Name.Length + 1), parameter.ParameterType, CultureInfo.InvariantCulture);
        }

        private void WriteParameter(Parameter parameter)
        {
            if (parameter.Value is DataSet)
            {
                foreach (DataTable table in ((DataSet)parameter.Value).Tables)
                {
                    m_out.WriteLine("{0}: {1} rows", parameter.Name, table.Rows.Count);
                    m_out.WriteLine("  " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in table.Rows)
                    {
                        m_out.WriteLine("  " + string.Join(" | ", row.ItemArray));
                    }
                }
            }
            else if (parameter.Value is IEnumerable && !(parameter.Value is string))
            {
                m_out.WriteLine("{0}: {1}", parameter.Name, string.Join(", ", ((IEnumerable)parameter.Value).Cast<object>()));
            }
            else if (parameter.Value is string && parameter.Name.EndsWith("Key", StringComparison.Ordinal))
            {
                m_out.WriteLine("{0}: {1}", parameter.Name, m_translate((string)parameter.Value));
            }
            else
            {
                m_out.WriteLine("{0}: {1}", parameter.Name, parameter.Value);
            }
        }
    }
}
