namespace GuiCommons.Serialization
{
    /// <summary>
    /// An object that saves itself as a SaveBlock and reads itself back. A class that derives from another appends its
    /// children after those of its base; Deserialize returns how many children it read.
    /// </summary>
    public interface IBlockSerializable
    {
        SaveBlock Serialize();
        int Deserialize(SaveBlock saveBlock);
        void RestoreReferences();
    }
}
