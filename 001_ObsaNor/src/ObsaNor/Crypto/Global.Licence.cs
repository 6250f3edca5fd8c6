using System;
using System.Windows.Forms;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The licence registration's shared values: the program's title for its windows and the name of the user who asks.
    /// </summary>
    public static partial class Global
    {
        public static readonly string _TITLE = Application.ProductName;

        public static readonly string _USER_DISPLAY_NAME = Environment.UserName;
    }
}
