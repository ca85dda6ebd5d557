// Stand-in for the DOTween plug-in's namespace: two scripts import it and call nothing of it.
namespace DG.Tweening { }
