using System;

namespace Norvetor.Common.Device
{
    /// <summary>
    /// Represents an attribute that specifies the processor type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ProcessorTypeAttribute : Attribute
    {
        /// <summary>
        /// The attribute can only be placed on fields, so its value is read from the field by
        /// reflection.
        /// </summary>
        private string processorType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessorTypeAttribute"/> class.
        /// </summary>
        /// <param name="processorType">The processor type.</param>
        public ProcessorTypeAttribute(string processorType)
        {
            // A null or empty value is stored as is, without any check.
            this.ProcessorType = processorType;
        }

        /// <summary>
        /// Gets the processor type.
        /// </summary>
        public string ProcessorType { get => processorType; private set => processorType = value; }
    }
}
