/*
 * Result of one update entry; ToString renders "Name: Result", e.g. "Base: updated", and leaves
 * out the Updated flag.
 */
using Sollenix.UI.Properties;
using System;

namespace Sollenix.UI.Model
{
    public class UpdateResultUI
    {
        #region Properties

        public String Name { get; set; }

        public String Result { get; set; }

        public Boolean Updated { get; set; }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return string.Format("{0}: {1}", Name, Result);
        }

        #endregion
    }
}
