namespace Sollenix.UI.Validators
{
    using System;

    /// <summary>
    ///     String range validator rule.
    /// </summary>
    public class StringRangeValidationRule : AbstractStringValidationRule
    {
        #region Fields

        /// <summary>
        ///     The min length.
        /// </summary>
        private int _minimumLength;

        /// <summary>
        ///     The max length.
        /// </summary>
        private int _maximumLength;

        #endregion

        #region Public Properties

        /// <summary>
        ///   UI Binding for min length.
        /// </summary>
        public int MinimumLength
        {
            get
            {
                return this._minimumLength;
            }

            set
            {
                if (this._minimumLength != value)
                {
                    this._minimumLength = value;
                }
            }
        }

        /// <summary>
        ///   UI Binding for max length.
        /// </summary>
        public int MaximumLength
        {
            get
            {
                return this._maximumLength;
            }

            set
            {
                if (this._maximumLength != value)
                {
                    this._maximumLength = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     The is valid.
        /// </summary>
        /// <param name="inputString">The string:</param>
        /// <returns> The <see cref="bool" /> . </returns>
        protected override bool IsValid(string inputString)
        {
            // Both bounds are exclusive. The length must be greater than MinimumLength and, unless
            // MaximumLength is 0 (no upper limit), less than MaximumLength. For example, minimum 2
            // and maximum 10 accept lengths 3 to 9. With both left at 0, any non-empty string
            // passes.
            if (inputString.Length > this.MinimumLength)
            {
                return this.MaximumLength == 0 || inputString.Length < this.MaximumLength;
            }

            return false;
        }

        #endregion
    }
}
