/*
 * Base for popup payloads; each subclass reports its content type.
 */
namespace Assets.Scripts.UI.InfoPopup
{
    public abstract class InfoPopUpContentData
    {
        public abstract UIInfoPopup.EContentType Type { get; }
    }
}
