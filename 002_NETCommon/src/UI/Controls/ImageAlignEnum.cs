namespace NETCommon.UI.Controls
{
    public enum ImageAlignEnum
    {
        Left, Right
    }
}
