/*
 * Talk command with no fields of its own, only the shared base data.
 */
using System;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class FinishImageCommand : TalkCommandBase, IFinishImageCommand
    {
    }
}
