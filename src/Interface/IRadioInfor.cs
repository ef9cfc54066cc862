namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// Information about the radio that the document describes.
    /// </summary>
    public interface IRadioInfor
    {
    }
}
