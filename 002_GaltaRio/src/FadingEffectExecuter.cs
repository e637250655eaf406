/// <summary>
/// The entry/exit effect under the name the fading callers use: SetVisible runs the same Fader
/// and reports the end of the effect the same way.
/// </summary>
public class FadingEffectExecuter : EntryExitEffectExecuter
{
}
