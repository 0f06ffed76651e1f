/*
 * Holds the display data for one news block: a sub-header, a main image with its height, a
 * formatted main text, and a button with caption, link, image and height. Every setter only stores
 * its value and raises no change notification itself.
 */
using SolleNix.Utils.Wpf;

namespace Sollenix.ViewModel.WhatsNew
{
    public class NewsBlockUI : AbstractNotifyPropertyChanged
    {
        #region Fields

        private string _subHeaderText;
        private string _mainImageSource;
        private double _mainImageHeight;
        private FormattedTextViewModel _mainText;
        private string _buttonText;
        private string _buttonLink;
        private string _buttonImageSource;
        private double _buttonImageHeight;

        #endregion

        #region Properties

        public string SubHeaderText
        {
            get { return _subHeaderText; }
            set
            {
                _subHeaderText = value;
            }
        }

        public string MainImageSource
        {
            get { return _mainImageSource; }
            set
            {
                _mainImageSource = value;
            }
        }

        /// <summary>
        /// Stored as given with no range check, and stays 0 until set.
        /// </summary>
        public double MainImageHeight
        {
            get { return _mainImageHeight; }
            set
            {
                _mainImageHeight = value;
            }
        }

        /// <summary>
        /// Holds a FormattedTextViewModel rather than a string, so the main text can carry the
        /// action maps that view model builds from its pattern.
        /// </summary>
        public FormattedTextViewModel MainText
        {
            get { return _mainText; }
            set
            {
                _mainText = value;
            }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                _buttonText = value;
            }
        }

        public string ButtonLink
        {
            get { return _buttonLink; }
            set
            {
                _buttonLink = value;
            }
        }

        public string ButtonImageSource
        {
            get { return _buttonImageSource; }
            set
            {
                _buttonImageSource = value;
            }
        }

        public double ButtonImageHeight
        {
            get { return _buttonImageHeight; }
            set
            {
                _buttonImageHeight = value;
            }
        }
        #endregion

        /// <summary>
        /// Assigns nothing, so the strings and MainText start as null and both heights as 0 until
        /// set.
        /// </summary>
        public NewsBlockUI()
        {
            
        }
    }
}
