// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the string-keyed parameter/state bundle contract.
using System;
using System.Collections.Generic;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }

        /// <summary>Adds the public properties of <paramref name="toStore"/> as strings.</summary>
        void Write(object toStore);

        T Read<T>()
            where T : new();

        object Read(Type type);
    }
}
