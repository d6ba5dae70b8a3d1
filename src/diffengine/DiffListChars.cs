/*
 * Wraps a string's characters as an IDiffList, so that the diff engine can count them and read
 * each one by index as an IComparable.
 */
using System;

namespace melremex.navrepo.diffengine
{
    class DiffListChars : IDiffList
    {
        private char[] _charList;

        public DiffListChars(string charData)
        {
            this._charList = charData.ToCharArray();
        }

        public int Count()
        {
            return _charList.Length;
        }

        public IComparable GetByIndex(int index)
        {
            return _charList[index];
        }
    }
}
