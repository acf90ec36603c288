/*
 * Sound file reference held by a dot.
 */
namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    public class AuscultationSound
    {
        public string Path { get; set; }
        public string Name { get; set; }

        public string GetSoundNumber()
        {
            if (string.IsNullOrEmpty(Path))
                return string.Empty;

            // Takes the last seven characters, then their first three: "a/012.wav" gives "012". A
            // path shorter than seven characters throws.
            var tail = Path.Remove(0, Path.Length - 7);
            return tail.Remove(3, tail.Length - 3); 
        }
    }
}
