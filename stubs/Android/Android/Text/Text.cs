// Stand-in for Xamarin.Android's Android.Text: editable and spannable text, text watchers and
// their event arguments, input types and text helpers.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
    public partial interface ISpanned : ICharSequence
    {
    }

    public partial interface IEditable : ICharSequence
    {
    }

    /// <summary>
    /// Text that may carry styling spans (kept as plain text here).
    /// </summary>
    public partial class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string _text;

        public SpannableString(string source)
        {
            // A null source gives empty text here, while Android's SpannableString throws a
            // NullPointerException.
            _text = source ?? string.Empty;
        }

        public SpannableString(ICharSequence source) : this(source?.ToString())
        {
        }

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public override string ToString() => _text;
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        /// <summary>
        /// The text is fixed at construction, while Android's editable text changes in place
        /// through append, insert, delete and replace.
        /// </summary>
        readonly string _text;

        public Editable(string text)
        {
            _text = text ?? string.Empty;
        }

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public override string ToString() => _text;
    }

    public partial interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextVariationUri = 16,
        TextVariationEmailAddress = 32,
        TextVariationPersonName = 96,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        NumberVariationPassword = 16,
        TextFlagNoSuggestions = 524288,
    }

    public static partial class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;

        public enum TruncateAt
        {
            Start,
            Middle,
            End,
            Marquee,
        }
    }
}
