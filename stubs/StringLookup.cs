// Stand-in for the string-protection runtime that the shipped build is processed with. It decodes
// nothing: each protected string is returned unchanged.
namespace SketchmanStudio
{
    public static class StringLookup
    {
        public static string __ds(string value)
        {
            return value;
        }
    }
}
