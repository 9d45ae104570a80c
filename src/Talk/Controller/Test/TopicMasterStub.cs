using System.Collections.Generic;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// トークの動作テスト用のスタブです。
    /// </summary>
    public class TopicMasterStub : ITopicMaster
    {
        /// <summary>
        /// 実行コマンドのリストです。
        /// </summary>
        public IReadOnlyList<ITalkCommand> CommandList { get; set; }
    }
}
