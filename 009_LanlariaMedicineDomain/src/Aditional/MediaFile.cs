/*
 * Names a media file and its path; ToString returns only the file name.
 */
namespace Lanlaria.Medicine.Domain.Aditional
{
    public class MediaFile
    {
        public string FileName { get; set; }
        public string Path { get; set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
