using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.LayerTypes;

namespace GameScriptHandler.Modules.Workbench.Content
{
    /// <summary>
    /// Static entry points that act on contents of the workbench that is active at the time of the
    /// call. Contents are looked up by the string id returned by the Create methods.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Changes how a content that has this type of constrain behaves based on its container and content container size
        /// </summary>
        /// <param name="frameId">Id of the content to constrain</param>
        /// <param name="constraintName">name of the constrain level to apply, can be "Parent", "Sprite", "Both" and "None"</param>
        public static void SetConstraint(
            string frameId,
            string constraintName)
        {
            // The string overload only converts the name and defers to the typed overload, so any
            // behaviour change belongs there.
            ESpriteConstraintLevel constraintLevel=Enums.Parse_ESpriteConstraintLevel(constraintName);
            SetConstraint(frameId, constraintLevel);
        }

        /// <summary>
        /// Changes how a content that has this type of constrain behaves based on its container and content container size
        /// </summary>
        /// <param name="frameId">Id of the content to constrain</param>
        /// <param name="constraintLevel">constraint level to apply</param>
        public static void SetConstraint(
            string frameId,
            ESpriteConstraintLevel constraintLevel)
        {
            // Only the active bench is searched, so an id created while another bench was active
            // is not found here.
            IGuestContent content = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.ContentBench.Get(frameId);
            // An unknown id is ignored without error.
            if (content == null) { return; }
            // Contents that do not implement IConstrainedContent are skipped silently, so the call
            // is a no-op for them.
            if (content is IConstrainedContent cst)
            {
                cst.ConstraintLevel = constraintLevel;
            }
        }

        /// <summary>
        /// Removes a content form the workbench
        /// </summary>
        /// <param name="contentId">Content id to remove</param>
        public static void Destroy(string contentId)
        {
            var gData = GameData.Singleton.Instance.GameData;
            // The instance is fetched before Delete because the bench cannot return it afterwards,
            // and it still has to be disposed.
            IGuestContent content = gData.WorkbenchManager.ActiveBench.ContentBench.Get(contentId);
            gData.WorkbenchManager.ActiveBench.ContentBench.Delete(contentId);
            // Delete has already run even when the id was unknown. Null or already disposed
            // contents skip Dispose so nothing is disposed twice.
            if (content is null || content.IsDisposed) { return; }
            content.Dispose();
        }

        /// <summary>
        /// Changes the tint of an existing content. Only working for some type of content.
        /// </summary>
        /// <param name="contentId">Id of the content to tint</param>
        /// <param name="colorName">color name in string, can be in hex or a keyword like "RED"</param>
        public static void Tint(string contentId, string colorName)
        {
            Color color= Enums.Parse_Color(colorName);
            Tint(contentId, color);
        }

        /// <summary>
        /// Changes the tint of an existing content. Only working for some type of content.
        /// </summary>
        /// <param name="contentId">Id of the content to tint</param>
        /// <param name="color">color</param>
        public static void Tint(string contentId, Color color)
        {
            IGuestContent content = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.ContentBench.Get(contentId);
            // An unknown id is ignored. Any content found gets the tint, whether or not it draws
            // with it.
            if (content == null) { return; }
            content.TintColor=color;
        }
    }
}
