/*
 * Event data for conversion progress: three flags, a maximum position and an operation name, set
 * only inside this assembly since the setters and constructor are internal.
 */
using System;

namespace CyroRo.Server
{
    public sealed class ConversionProgressEventArgs
        : EventArgs
    {
        // public properties
        public bool Marquee { get; internal set; }
        public bool SetMaxPosition { get; internal set; }
        public bool ForwardPosition { get; internal set; }
        public int MaxPosition { get; internal set; }
        public string OperationName { get; internal set; }

        // constructors
        internal ConversionProgressEventArgs()
        {
            // A new instance starts with every flag off, no name and a zero maximum.
            this.Marquee = false;
            this.SetMaxPosition = false;
            this.ForwardPosition = false;
            this.OperationName = null;

            this.MaxPosition = 0;
        }
    }
}
