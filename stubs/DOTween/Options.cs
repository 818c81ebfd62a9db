// Stand-in of DOTween (DG.Tweening): the DG.Tweening.Plugins.Options namespace the game imports (Level4); nothing in it is used. Not DOTween's code; written from the game's calls.
namespace DG.Tweening.Plugins.Options
{
    // A namespace only exists for other assemblies if it holds a type; this internal one keeps `using DG.Tweening.Plugins.Options;` valid.
    internal static class NamespaceMarker { }
}
