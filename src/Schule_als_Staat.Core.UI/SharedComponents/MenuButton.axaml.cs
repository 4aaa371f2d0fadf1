using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace Schule_als_Staat.Core.UI.SharedComponents
{
    /// <summary>
    /// Simple button
    /// </summary>
    public class MenuButton : Button
    {
        /// <summary>
        /// Constructor of the button
        /// </summary>
        public MenuButton()
        {
        }

        /// <summary>
        /// Makes Button's control theme and styles apply; otherwise MenuButton matches no theme.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(Button);
    }
}
