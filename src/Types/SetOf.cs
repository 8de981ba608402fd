/*
 * Keeps a mutable set of value-type elements in a struct that wraps a Dictionary<T, T>, storing
 * each element as both key and value so that membership checks use ContainsKey. Add, Remove,
 * Union, Difference and Intersect change the wrapped dictionary in place. The +, - and * operators
 * copy their set operand with a constructor and then add, remove or intersect on that copy, so the
 * operands stay unchanged. The dictionary is a reference held in a struct field, so assigning one
 * SetOf to another copies the reference, and changes through either copy show in both. Equality,
 * hashing and the <= and >= operators compare contents.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GARTATRO.Utils.Types
{
    /// <summary>
    /// SETオブジェクト
    /// </summary>
    /// <typeparam name="T">SETのモデルオブジェクト</typeparam>
    public struct SetOf<T> where T : struct
    {
        #region private 

        /// <summary>
        /// Each constructor creates this dictionary; a default(SetOf&lt;T&gt;) has it null.
        /// </summary>
        private Dictionary<T, T> _set;

        #endregion

        #region public procedure

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="values">値</param>
        public SetOf(params T[] values)
        {
            // Duplicates collapse through the indexer assignment, so new SetOf<int>(1, 1, 2) has
            // Count 2; a null array gives an empty set.
            _set = new Dictionary<T, T>();
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    T value = values[i];
                    _set[value] = value;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="valueList">初期値リスト（パラメタ配列より優先）</param>
        /// <param name="values">値</param>
        public SetOf(List<T> valueList, params T[] values)
            : this(valueList.ToArray())
        {
            // valueList goes through the params constructor first, so it must not be null; values
            // are then added on top, and an element in both appears once.
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    T value = values[i];
                    _set[value] = value;
                }
            }
        }

        /// <summary>
        /// コピー コンストラクタ
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        public SetOf(SetOf<T> sets)
        {
            // Builds a new dictionary instead of sharing sets._set, so the copy can change without
            // touching the source; the operators rely on this.
            _set = new Dictionary<T, T>();
            foreach (T value in sets._set.Keys)
            {
                _set[value] = value;
            }
        }

        /// <summary>
        /// コピー コンストラクタ
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        /// <param name="values">値</param>
        public SetOf(SetOf<T> sets, params T[] values)
            : this(sets)
        {
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    T value = values[i];
                    _set[value] = value;
                }
            }
        }

        /// <summary>
        /// 存在チェック
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>存在チェック結果</returns>
        public bool Contains(T value)
        {
            return _set.ContainsKey(value);
        }

        /// <summary>
        /// 要素を追加
        /// </summary>
        /// <param name="value">値</param>
        public void Add(T value)
        {
            // Adding an element already present overwrites it with itself, so duplicates never
            // throw and Count does not change.
            _set[value] = value;
        }

        /// <summary>
        /// 和集合（論理和）
        /// </summary>
        /// <param name="valueList">値</param>
        public void Union(T[] valueList)
        {
            if (valueList != null)
            {
                for (int i = 0; i < valueList.Length; i++)
                {
                    T value = valueList[i];
                    _set[value] = value;
                }
            }
        }

        /// <summary>
        /// 和集合（論理和）
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        public void Union(SetOf<T> sets)
        {
            foreach (T value in sets._set.Keys)
            {
                _set[value] = value;
            }
        }

        /// <summary>
        /// 要素を削除
        /// </summary>
        /// <param name="value">値</param>
        public void Remove(T value)
        {
            // Dictionary.Remove returns false for a missing key, so removing an absent value does
            // nothing.
            _set.Remove(value);
        }

        /// <summary>
        /// 差集合
        /// </summary>
        /// <param name="valueList">値</param>
        public void Difference(T[] valueList)
        {
            if (valueList != null)
            {
                for (int i = 0; i < valueList.Length; i++)
                {
                    T value = valueList[i];
                    _set.Remove(value);
                }
            }
        }

        /// <summary>
        /// 差集合
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        public void Difference(SetOf<T> sets)
        {
            foreach (T value in sets._set.Keys)
            {
                _set.Remove(value);
            }
        }

        /// <summary>
        /// 積集合（論理積）
        /// </summary>
        /// <param name="valueList">値</param>
        public void Intersect(T[] valueList)
        {
            // Works on a snapshot from ToList, because removing keys while enumerating _set.Keys
            // would make the enumerator throw. Array.IndexOf scans valueList once per element and
            // throws on a null valueList unless the set is empty.
            List<T> tmpValueList = this.ToList();

            foreach (T value in tmpValueList)
            {
                if (Array.IndexOf<T>(valueList, value) == -1)
                {
                    _set.Remove(value);
                    continue;
                }
            }
        }

        /// <summary>
        /// 積集合（論理積）
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        public void Intersect(SetOf<T> sets)
        {
            // Example: {1, 2, 3} intersected with {2, 4} removes 1 and 3 and leaves {2}.
            List<T> tmpValueList = this.ToList();

            foreach (T value in tmpValueList)
            {
                if (!sets.Contains(value))
                {
                    _set.Remove(value);
                    continue;
                }
            }
        }

        /// <summary>
        /// 部分集合判定
        /// </summary>
        /// <param name="valueList">値</param>
        /// <returns>判定結果</returns>
        public bool IsSubset(T[] valueList)
        {
            // An empty set returns true for any argument, even null, since the loop never runs;
            // otherwise a null valueList makes Array.IndexOf throw.
            foreach (T value in _set.Keys)
            {
                if (Array.IndexOf<T>(valueList, value) == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 部分集合判定
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        /// <returns>判定結果</returns>
        public bool IsSubset(SetOf<T> sets)
        {
            foreach (T value in _set.Keys)
            {
                if (!sets.Contains(value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 上位集合判定
        /// </summary>
        /// <param name="valueList">値</param>
        /// <returns>判定結果</returns>
        public bool IsSuperset(T[] valueList)
        {
            // A null or empty array counts as a subset of any set, so this returns true.
            if (valueList != null)
            {
                for (int i = 0; i < valueList.Length; i++)
                {
                    T value = valueList[i];
                    if (!_set.ContainsKey(value))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 上位集合判定
        /// </summary>
        /// <param name="sets">オブジェクト</param>
        /// <returns>判定結果</returns>
        public bool IsSuperset(SetOf<T> sets)
        {
            foreach (T value in sets._set.Keys)
            {
                if (!_set.ContainsKey(value))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            // Compares content through ==, so separately built sets with the same elements are equal.
            if (!(obj is SetOf<T>))
            {
                return false;
            }
            else
            {
                return (this == (SetOf<T>)obj);
            }
        }

        public override int GetHashCode()
        {
            // Order-independent, so sets that == finds equal get the same hash.
            int hash = 0;
            // Example with int elements 1 and 2: 0 ^ 1 ^ 2 = 3 in either order; an empty set
            // hashes to 0.
            foreach (T value in _set.Keys)
            {
                hash ^= value.GetHashCode();
            }
            return hash;
        }
        #endregion

        /// <summary>
        /// ストリング表現を出力
        /// </summary>
        /// <returns>ストリング表現</returns>
        public override string ToString()
        {
            return this.ToString(true, true);
        }

        /// <summary>
        /// ストリング表現を出力
        /// </summary>
        /// <param name="addSpaces">空白を付加するか否か</param>
        /// <param name="addBracket">角括弧を付加するか否か</param>
        /// <returns>ストリング表現</returns>
        public string ToString(bool addSpaces, bool addBracket)
        {
            StringBuilder sb = new StringBuilder();
            // Elements follow the dictionary's key order. Example: a set holding 1 and 2 gives
            // "[1, 2]" by default and "1,2" with both flags false; an empty set gives "[]" or an
            // empty string.
            foreach (T value in _set.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append(addSpaces ? ", " : ",");
                }
                sb.Append(value.ToString());
            }
            if (addBracket)
            {
                sb.Insert(0, '[');
                sb.Append(']');
            }
            return sb.ToString();
        }

        /// <summary>
        /// リストに変換
        /// </summary>
        public List<T> ToList()
        {
            // Returns a new list, so later changes to the set do not alter it; Intersect uses it
            // as its snapshot.
            return new List<T>(_set.Keys);
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public Dictionary<T, T>.ValueCollection Values { get { return _set.Values; } }

        /// <summary>
        /// プロパティ
        /// </summary>
        public int Count { get { return _set.Count; } }

        #region 演算子のオーバーライド

        public static SetOf<T> operator +(SetOf<T> v1, T v2)
        {
            // Copies v1 and adds v2, so v1 itself is unchanged. Example: {1} + 2 gives {1, 2}.
            return new SetOf<T>(v1, v2);
        }

        public static SetOf<T> operator +(T v1, SetOf<T> v2)
        {
            // An element on the left gives the same result as on the right, since a set has no
            // order.
            return new SetOf<T>(v2, v1);
        }

        public static SetOf<T> operator +(SetOf<T> v1, T[] v2)
        {
            return new SetOf<T>(v1, v2);
        }

        public static SetOf<T> operator +(T[] v1, SetOf<T> v2)
        {
            return new SetOf<T>(v2, v1);
        }

        public static SetOf<T> operator +(SetOf<T> v1, SetOf<T> v2)
        {
            // Copies v1 before Union; calling v1.Union directly would change v1 and every struct
            // copy that shares its dictionary.
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Union(v2);
            return tmp;
        }

        public static SetOf<T> operator -(SetOf<T> v1, T v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Remove(v2);
            return tmp;
        }

        public static SetOf<T> operator -(SetOf<T> v1, T[] v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Difference(v2);
            return tmp;
        }

        public static SetOf<T> operator -(SetOf<T> v1, SetOf<T> v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Difference(v2);
            return tmp;
        }

        public static SetOf<T> operator *(SetOf<T> v1, T v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            // The result holds v2 alone if v1 contains it, and nothing otherwise.
            tmp.Intersect(new T[] { v2 });
            return tmp;
        }

        public static SetOf<T> operator *(T v1, SetOf<T> v2)
        {
            SetOf<T> tmp = new SetOf<T>(v2);
            tmp.Intersect(new T[] { v1 });
            return tmp;
        }

        public static SetOf<T> operator *(SetOf<T> v1, T[] v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Intersect(v2);
            return tmp;
        }

        public static SetOf<T> operator *(T[] v1, SetOf<T> v2)
        {
            // The params constructor builds a set from the array and drops duplicates in v1;
            // Intersect then keeps only elements also in v2.
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Intersect(v2);
            return tmp;
        }

        public static SetOf<T> operator *(SetOf<T> v1, SetOf<T> v2)
        {
            SetOf<T> tmp = new SetOf<T>(v1);
            tmp.Intersect(v2);
            return tmp;
        }

        public static bool operator ==(SetOf<T> v1, SetOf<T> v2)
        {
            // A set holds no duplicates, so equal counts plus every element of v1 found in v2
            // prove the contents equal. Values holds the same elements as the keys. Example: {1,
            // 2} and {2, 1} are equal; {1, 2} and {1, 3} fail at 2.
            if (v1.Count != v2.Count)
            {
                return false;
            }

            foreach (T value in v1.Values)
            {
                if (!v2.Contains(value))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool operator !=(SetOf<T> v1, SetOf<T> v2)
        {
            return !(v1 == v2);
        }

        public static bool operator <=(SetOf<T> v1, SetOf<T> v2)
        {
            // Equal sets also pass: {1} <= {1} is true.
            return v1.IsSubset(v2);
        }

        public static bool operator >=(SetOf<T> v1, SetOf<T> v2)
        {
            // Example: {1, 2} >= {2} is true, and {2} >= {1, 2} is false.
            return v1.IsSuperset(v2);
        }

        #endregion
    }
}
