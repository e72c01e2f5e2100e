/*
 * Defines a field-only attribute that tags a field with a LogCategory, and an event argument type
 * that passes a message, the affected LogItem and an index to handlers.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Norvetor.Common.LoggerUtility
{
    #region Attributes

    /// <summary>
    /// Only fields can carry this attribute, and since AllowMultiple keeps its default of false,
    /// each field holds at most one category.
    /// </summary>
    [global::System.AttributeUsage(AttributeTargets.Field)]
    internal class CategoryAttribute : Attribute
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this member, so it stays a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal CategoryAttribute(LogCategory logCategory)
        {
            this.LogCategory = logCategory;
        }

        /// <summary>
        /// The private setter leaves the category fixed once the constructor has run.
        /// </summary>
        internal LogCategory LogCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
    }

    #endregion //Attributes

    #region Events

    internal class LogEventArgs : EventArgs
    {
        /// <summary>
        /// Index is not set here, so it stays 0 until a caller assigns it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LogEventArgs(string message, LogItem affected)
        {
            Message = message;
            Item = affected;
        }

        internal int Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        internal string Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        internal LogItem Item
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
    }

    #endregion //Events
}
