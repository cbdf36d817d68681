// Stand-in for the DOTween namespace that CGPanel1 imports; nothing of DOTween is called.
namespace DG.Tweening
{
}
