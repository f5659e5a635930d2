// Stand-in for the third-party skinning library's button (DotNetSkin.SkinControls.SkinButton). The
// library is not available; a plain Windows Forms button takes its place.
namespace DotNetSkin.SkinControls
{
    public class SkinButton : System.Windows.Forms.Button
    {
    }
}
