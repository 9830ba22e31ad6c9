namespace Engine3DMono.Types
{
    /// <summary>
    /// What is kept of one content manager: its name, its root folder and the ids of the textures it holds.
    /// </summary>
    public class CMData
    {
        public string Name { get; set; }

        public string RootFolder { get; set; }

        /// <summary>
        /// Set as a whole array; nothing here adds or removes single ids.
        /// </summary>
        public string[] Textures { get; set; }
    }
}
