// Stand-in for DOTween's enums and delegates (DG.Tweening, DG.Tweening.Core): Ease, LoopType, RotateMode, LogBehaviour, callbacks, getter/setter.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public enum Ease
    {
        Unset,
        Linear,
        OutSine,
        InQuad,
        OutQuad,
        OutExpo
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
