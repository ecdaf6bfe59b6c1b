namespace PdfToWordConverter.Library.Models
{
    /// <summary>
    /// The image clean-up options kept in Setting.xml; all are off by default.
    /// </summary>
    public class Setting
    {
        public bool IsDeskew { get; set; }
        public bool IsAutoBinarize { get; set; }
        public bool IsDespeckle { get; set; }
        public bool IsOneBitPerPixel { get; set; }
        public bool IsDotRemove { get; set; }
        public bool IsLineRemove { get; set; }
        public bool IsSmooth { get; set; }
        public bool IsRakeRemove { get; set; }
        public bool IsBorderRemove { get; set; }
    }
}
