/*
 * Builds one line of telop text from an argument dictionary, giving each entry a slot in
 * dictionary enumeration order. Observable entries rewrite their slot and the whole line each time
 * they emit, while other values are fixed when ReceiveArgs is called.
 */
using System;
using System.Collections.Generic;
using HeavisideCreations;
using HeavisideCreations.Sts;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Day
{
    /// <summary>
    /// 日付テロップの表示: 受け取った値 (文字列、その Observable、アセットは名前) を順に一行で表示する
    /// </summary>
    internal sealed class DayTelopView : MonoBehaviourEx, ISink
    {
        [SerializeField] private Text m_Text;

        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            var values = new string[args.Count];
            int index = 0;
            foreach (var pair in args)
            {
                // Copied so each subscription closure keeps its own slot instead of the counter's
                // final value.
                int i = index++;
                if (pair.Value is IObservable<string> observable)
                {
                    observable.Subscribe(x => { values[i] = x; m_Text.text = string.Join(" ", values); }).AddTo(this);
                }
                else
                {
                    // A null value leaves the slot null, which string.Join writes as empty; for
                    // example {a, null, b} gives "a  b".
                    values[i] = pair.Value is UnityEngine.Object asset ? asset.name : pair.Value?.ToString();
                }
            }
            m_Text.text = string.Join(" ", values);
        }
    }
}
