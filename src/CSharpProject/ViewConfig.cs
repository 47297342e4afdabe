/*
 * Resources folder and prefab name of a view, plus its layout layer, Normal by default.
 */
namespace CSharpProject
{
    public class ViewConfig
    {
        public string path;
        public string name;
        public LayoutType LayoutType = LayoutType.Normal;
    }
}
