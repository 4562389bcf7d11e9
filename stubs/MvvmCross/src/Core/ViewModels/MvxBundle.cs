// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxBundle, the string dictionary that carries
// navigation parameters and saved state.
using System;
using System.Collections.Generic;
using MvvmCross.Core.Platform;

namespace MvvmCross.Core.ViewModels
{
    public class MvxBundle : IMvxBundle
    {
        public MvxBundle()
            : this(null)
        {
        }

        /// <summary>Wraps <paramref name="data"/> (not a copy); null starts an empty bundle.</summary>
        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; private set; }

        public void Write(object toStore)
        {
            foreach (var pair in toStore.ToSimplePropertyDictionary())
            {
                Data[pair.Key] = pair.Value;
            }
        }

        public T Read<T>()
            where T : new()
        {
            return Data.Read<T>();
        }

        public object Read(Type type)
        {
            return Data.Read(type);
        }
    }
}
