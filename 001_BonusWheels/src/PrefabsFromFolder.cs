// The loader that a window manager's object holds; it loads from its folder as PrefabsFromSlots does.
public class PrefabsFromFolder : Wellezo.Core.Util.PrefabsFromSlots
{
}
