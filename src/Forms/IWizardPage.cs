using System.Windows.Forms;

namespace GARTATRO.Utils.Forms
{
    /// <summary>
    /// ウィザードのページインターフェース
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>WizardForm親フォーム</summary>
        WizardForm OwnerWizardForm { get; set; }
        /// <summary>タイトル</summary>
        string Title { get; }
        /// <summary>説明</summary>
        string Description { get; }
        /// <summary>ページコントロール</summary>
        Control PageControl { get; }
        /// <summary>「次へ」使用フラグ</summary>
        bool HasNext { get; }
        /// <summary>「次へ」Enabledフラグ</summary>
        bool NextEnabled { get; }
        /// <summary>「戻る」使用フラグ</summary>
        bool HasPrev { get; }
        /// <summary>「戻る」Enabledフラグ</summary>
        bool PrevEnabled { get; }
        /// <summary>「キャンセル」Enabledフラグ</summary>
        bool CancelEnabled { get; }
        /// <summary>「次へ」表示名</summary>
        string NextCaption { get; }
        /// <summary>「戻る」表示名</summary>
        string PrevCaption { get; }
    }
}
