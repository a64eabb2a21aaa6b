using System;
using System.Collections.Generic;


namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class ListExtensions
    {

        /// <summary>
        /// 리스트의 첫 번재 값을 반환함, 만약 리스트의 요소가 없다면 기본 값을 리턴해줌
        /// </summary>
        /// <typeparam name="T">값의 타입</typeparam>
        /// <param name="_list">팝할 리스트</param>
        /// <returns></returns>
        public static T Pop<T>(this List<T> _list)
        {
            // Removes from the front, so each pop shifts the remaining items. An empty list
            // returns default(T), which cannot be told apart from a stored default value.
            if (_list.Count == 0)
            {
                return default(T);
            }

            T item = _list[0];
            _list.RemoveAt(0);
            return item;
        }

        /// <summary>
        /// 인덱스를 통해 리스트를 TryGet 하는 함수 
        /// </summary>
        /// <typeparam name="T">값의 타입</typeparam>
        /// <param name="_list">리스트</param>
        /// <param name="_index">인덱스</param>
        /// <param name="_out">값의 타입</param>
        /// <returns>값이 정상적으로 out되었는지 T/F</returns>
        public static bool TryGet<T>(this List<T> _list, int _index, out T _out)
        {
            // _out is reset before the range check, so a failed lookup still leaves it at
            // default(T).
            _out = default(T);

            if (_index < 0 || _index >= _list.Count)
            {
                return false;
            }

            _out = _list[_index];
            return true;
        }
    }
}
