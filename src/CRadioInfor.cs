using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// The radio's information; it holds nothing yet.
    /// </summary>
    internal class CRadioInfor : IRadioInfor
    {
    }
}
