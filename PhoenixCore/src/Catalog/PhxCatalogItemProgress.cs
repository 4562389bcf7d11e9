using System;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// How much of a tile's asset has been watched, as a fraction from 0 to 1.
    /// </summary>
    public partial class PhxCatalogItemProgress
    {
        private readonly double _progress;

        /// <summary>
        /// A completion at or above <paramref name="considerComplete"/> counts as fully watched.
        /// Values outside 0..1 are clamped.
        /// </summary>
        public PhxCatalogItemProgress(double completion, double considerComplete)
        {
            if (considerComplete > 0 && completion >= considerComplete)
            {
                _progress = 1.0;
            }
            else
            {
                _progress = Clamp(completion);
            }
        }

        protected PhxCatalogItemProgress()
        {
        }

        /// <summary>
        /// The watched fraction, from 0 (not started) to 1 (complete).
        /// </summary>
        public virtual double Progress
        {
            get { return _progress; }
        }

        protected static double Clamp(double value)
        {
            if (double.IsNaN(value))
            {
                return 0;
            }
            return Math.Max(0, Math.Min(1, value));
        }
    }
}
