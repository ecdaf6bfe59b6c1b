/*
 * Holds the per-file state that a conversion batch reads and writes: source paths, size, selection
 * and view flags, the chosen output type, and the results written back after conversion. OutType
 * and AllOutType work together through IsFirstTimeAllOutType, so a batch-wide type can be applied
 * to each file once.
 */
using System;

namespace CydeVel.Library.CydeVel
{
    public class PdfFile
    {
        #region Fields

        private string _imagePath;

        private long _sizeInBytes;
        private string _size;
        private string _actualFilePath;
        private string _tempFilePath;
        private int _progress;

        private bool _isVisible;

        private string _fileName;
        private string _outputFileName;
        private bool _isSelected;
        private bool _isFileBeingViewed;
        private bool _isFileNotBeingViewed;

        private bool _isFileConverted;

        /// <summary>
        /// Among the codes used by Convert, 0, 1 and 4 to 9 go through OCR, and any other value,
        /// such as 2 or 3, goes to the Word path. The default 0 means Doc.
        /// </summary>
        private int _outType = 0;
        private int _allOutType = 0;
        private bool _isFirstTimeAllOutType = false;
        private bool _useOcr = false;
        private bool _stoped;
        private int _splitPageNumber;

        #endregion

        #region Properties

        public bool UseOcr
        {
            get { return _useOcr; }

            set { _useOcr = value; }
        }
        public int OutType
        {
            get { return _outType; }

            // Assigning OutType, whether from the batch override or directly, clears
            // IsFirstTimeAllOutType, so AllOutType no longer replaces this value.
            set { _outType = value;
            if (IsFirstTimeAllOutType)
                IsFirstTimeAllOutType = false;
            }
        }

        /// <summary>
        /// The value -1 turns off the batch-wide type in ProcessImages. Any other value replaces
        /// OutType only while IsFirstTimeAllOutType is true.
        /// </summary>
        public int AllOutType
        {
            get { return _allOutType; }

            set { _allOutType = value; }
        }

        public bool IsFirstTimeAllOutType
        {
            get { return _isFirstTimeAllOutType; }

            set { _isFirstTimeAllOutType = value; }
        }


        public bool IsVisible
        {
            get { return _isVisible; }

            set { _isVisible = value; }
        }
        public string ImagePath
        {
            get { return _imagePath; }

            set { _imagePath = value; }
        }

        public long SizeInBytes
        {
            get { return _sizeInBytes; }

            set { _sizeInBytes = value; }
        }

        public string Size
        {
            get { return _size; }

            set { _size = value; }
        }

        public string ActualFilePath
        {
            get
            {
                // When no actual path has been set, or it is empty, ImagePath is returned instead.
                // The converters therefore read and copy from ImagePath for such entries.
                if (string.IsNullOrEmpty(_actualFilePath))
                {
                    return _imagePath;
                }
                return _actualFilePath;
            }
            set { _actualFilePath = value; }
        }

        public string TempFilePath
        {
            get { return _tempFilePath; }

            set { _tempFilePath = value; }
        }

        public int Progress
        {
            get { return _progress; }

            set { _progress = value; }
        }

        public string FileName
        {
            get { return _fileName; }

            set { _fileName = value; }
        }

        public string OutputFileName
        {
            get { return _outputFileName; }

            set { _outputFileName = value; }
        }

        public bool IsFileConverted
        {
            get { return _isFileConverted; }

            set { _isFileConverted = value; }
        }

        public bool IsFileBeingViewed
        {
            get { return _isFileBeingViewed; }

            set { _isFileBeingViewed = value; }
        }

        public bool IsFileNotBeingViewed
        {
            get { return _isFileNotBeingViewed; }

            set { _isFileNotBeingViewed = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }

            set { _isSelected = value; }
        }

        #endregion

        public bool Stoped
        {
            get => _stoped;
            set => _stoped = value;
        }

        public int SplitPageNumber
        {
            get => _splitPageNumber;
            set => _splitPageNumber = value;
        }
    }
}
