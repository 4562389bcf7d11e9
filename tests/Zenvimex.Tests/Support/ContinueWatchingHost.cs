using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// A test double of one of the program's interfaces: every call is recorded and answered by
    /// the answer given for the member's name (a property by its name), else with an empty answer
    /// (null, zero, false or a completed task of one).
    /// </summary>
    public class FakeOf<T> : DispatchProxy
        where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public List<(string Member, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public T Object { get; private set; }

        public static FakeOf<T> Create()
        {
            var proxy = DispatchProxy.Create<T, FakeOf<T>>();
            var fake = (FakeOf<T>)(object)proxy;
            fake.Object = proxy;
            return fake;
        }

        public FakeOf<T> Answer(string member, Func<object[], object> answer)
        {
            _answers[member] = answer;
            return this;
        }

        public FakeOf<T> Answer(string member, object value) => Answer(member, _ => value);

        public List<object[]> CallsTo(string member)
        {
            lock (Calls)
            {
                return Calls.Where(x => x.Member == member).Select(x => x.Args).ToList();
            }
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var member = method.IsSpecialName && method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            lock (Calls)
            {
                Calls.Add((member, args));
            }

            Func<object[], object> answer;
            var value = _answers.TryGetValue(member, out answer) ? answer(args) : null;
            var type = method.ReturnType;
            if (type == typeof(void))
            {
                return null;
            }

            if (type == typeof(Task))
            {
                return value ?? Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) && !(value is Task))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result).Invoke(null, new[] { value ?? Empty(result) });
            }

            return value ?? Empty(type);
        }

        private static object Empty(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
