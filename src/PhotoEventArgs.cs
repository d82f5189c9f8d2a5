/*
 * Event payload pairing a show flag with an optional image, fixed once constructed.
 */
using System;
using System.Drawing;

namespace cyviRix.Prm.AddIns
{
    public class PhotoEventArgs : EventArgs
    {
        public bool Show { get; private set; }
        public Image Image { get; private set; }
        /// <summary>
        /// Omitting image leaves Image null.
        /// </summary>
        public PhotoEventArgs(bool show, Image image = null)
        {
            Show = show;
            Image = image;
        }
    }
}
