/*
 * Loads the "Title" scene as soon as this component starts, so a scene holding it moves straight
 * to the title.
 */
using UnityEngine.SceneManagement;

namespace Fensalix
{
    /// <summary>
    /// 朝、夜の分割作業領域がなくなってしまったため、手動でレコレクション用のゲームシーンへ移動する際に、
    /// GameManagerを一から記載する必要がないようにするための空ファイル
    /// </summary>
    internal class EmptyManager : HeavisideCreations.MonoBehaviourEx
    {
        void Start()
        {
            SceneManager.LoadScene("Title");
        }
    }
}
