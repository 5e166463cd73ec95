/*
 * Wraps one list entry parsed from a tab-separated "path<TAB>type" string, holding its check state
 * and some list bookkeeping values, and builds its display text in ToString. The display text is
 * the part after the last backslash, with the extension dropped unless ShowExtension is set, then
 * a tab and the type.
 */
using System;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
    public class CheckableListItem
    {
        private string fullFilename;		//!<フルパス
        private string type;				//!<タイプ
        private string _languageIndepentedName;
        private bool _checked;				//!<チェックされているか
        private bool _showExtension;

        protected CheckableListItem()
        {
        }

        public CheckableListItem(string text)		//!<コンストラクタ
        {
            // Text is expected as "path<TAB>type"; with no tab the whole text is the path and the
            // type stays null.
            string[] splited = text.Split('\t');
            if (splited.Length > 1)
            {
                fullFilename = splited[0];
                type = splited[1];
            }
            else
            {
                fullFilename = text;
            }
        }

        /// <summary>
        /// Parses the text the same way as the single-argument constructor and also fixes whether
        /// the item is checkable, which cannot be changed later.
        /// </summary>
        public CheckableListItem(string text, bool checkable)		//!<コンストラクタ
        {
            _checkable = checkable;
            string[] splited = text.Split('\t');
            if (splited.Length > 1)
            {
                fullFilename = splited[0];
                type = splited[1];
            }
            else
            {
                fullFilename = text;
            }
        }


        /// <summary>
        /// FilterIndex and StepIndex start at -1 and are only stored and returned here.
        /// </summary>
        private int _filterIndex=-1;
        public int FilterIndex
        {
            get { return _filterIndex; }
            set { _filterIndex = value; }
        }
        private ItemType _itemType;
        public ItemType Type
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
        private int _stepIndex = -1;
        public int StepIndex
        {
            get { return _stepIndex; }
            set { _stepIndex = value; }
        }
        public virtual bool Checked		//!<チェック済みか
        {
            get
            {
                return _checked;

            }
            set
            {
                _checked = value;
            }
        }

        /// <summary>
        /// Defaults to true; only the two-argument constructor changes it, because the property has
        /// no setter.
        /// </summary>
        private bool _checkable = true;
        public bool Checkable		//!<チェック移動たいするかの設定
        {
            get { return _checkable; }
        }

        public virtual string FullFilename			//!<フルパス
        {
            get
            {
                // Yields the stored path up to its first tab.
                return fullFilename.Split('\t')[0];
            }
        }

        public string LanguageIndepentedName
        {
            get { return _languageIndepentedName; }
            set { _languageIndepentedName = value; }
        }

        public bool ShowExtension
        {
            get { return _showExtension; }
            set { _showExtension = value; }
        }

        public override string ToString()			//!<リストボックス表示用文字列
        {
            // Example: "C:\docs\a.txt" with type "T" splits into three segments, so the result is
            // "a\tT", or "a.txt\tT" when ShowExtension is true; a path with no backslash is
            // returned whole. A null type concatenates as an empty string.
            string[] fnSplited = fullFilename.Split('\\');
            if (fnSplited.Length >= 2)
            {
                string fnOnly = fnSplited[fnSplited.Length - 1];
                // LastIndexOf keeps earlier dots in the name, so "x.tar.gz" shows as "x.tar".
                int extIndex = fnOnly.LastIndexOf(".");
                if (_showExtension || extIndex < 0)
                {
                    return fnOnly + "\t" + type;
                }
                else
                {
                    return fnOnly.Substring(0, extIndex) + "\t" + type;
                }
            }
            else
            {
                return fullFilename + "\t" + type;
            }
        }

    }
}
