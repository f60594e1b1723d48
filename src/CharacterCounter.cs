/*
 * Pairs a character with its occurrence count; CompareTo orders instances by ascending Count.
 */
using System;
using System.Collections.Generic;

namespace Dictionary
{
    public class CharacterCounter : IComparable
    {
        char character;
        int count;

        public char Character { get { return this.character; } set { this.character = value; } }
        public int Count { get { return this.count; } set { this.count = value; } }

        public int CompareTo(Object obj)
        {
            // An argument of any other type throws InvalidCastException here.
            CharacterCounter counter = (CharacterCounter) obj;
            return this.Count.CompareTo(counter.Count);
        }
    }
}
