using System;
using Fensalix.Talk.Model;
using Fensalix.UserData.Model;

namespace Fensalix
{
    partial class MainController
    {
        /// <summary>会話に必要なマスタ・View・ログを用意する。</summary>
        private void SetupTalk(IModifiableUserData userData, IMessageLog messageLog)
        {
            throw new NotImplementedException();
        }
    }
}
