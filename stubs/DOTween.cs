// Stand-in for DOTween (DG.Tweening): the game only names the namespace, and calls nothing in it.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
