/*
 * Maps input text to a formatted string through a single Format call.
 */
namespace Assets.Scripts.UI.Localization
{
    public interface INGUIFormatProvider
    {
        string Format(string _text);
    }
}
