// Stand-in for DOTween: the plugin option types named by the tween types.
namespace DG.Tweening.Plugins
{
    // Only here so that the namespace exists.
    internal static class PluginsMarker
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
    }

    public struct ColorOptions : IPlugOptions
    {
    }

    public struct FloatOptions : IPlugOptions
    {
    }

    public struct QuaternionOptions : IPlugOptions
    {
    }

    public struct VectorOptions : IPlugOptions
    {
    }
}
