using System;

namespace GARTATRO.Utils.Collections
{
    /// <summary>
    /// コレクションの対象要素を汎用に選択できるようにする
    /// </summary>
    /// <typeparam name="TIndex">インデックスの型</typeparam>
    /// <typeparam name="TItem">要素の型</typeparam>
    public interface ICollectionItemPicker<TIndex, TItem>
    {
        /// <summary>
        /// 現在／スロット要素が変更される時に発生
        /// </summary>
        event EventHandler ItemChanging;

        /// <summary>
        /// 現在／スロット要素が変更された時に発生
        /// </summary>
        event EventHandler ItemChanged;

        /// <summary>
        /// 要素を変更可能かどうかを取得
        /// </summary>
        bool CanSet { get; }

        /// <summary>
        /// 指定したインデックスの要素を取得または設定
        /// </summary>
        /// <param name="index">インデックス</param>
        TItem this[TIndex index] { get; set; }
    }
}
