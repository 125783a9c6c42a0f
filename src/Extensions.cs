/*
 * Array helpers that return new arrays instead of changing the input, plus a lazy countdown
 * sequence.
 */
using UnityEngine;

public static class Extensions {

        /// <summary>
        /// ExceptElement: for [a,b,c,d] with idx 1, it copies [a], then the 2 elements after idx,
        /// giving [a,c,d]. An empty array gives a negative length and throws.
        /// </summary>
        public static T[] ExceptElement<T>(this T[] arr, int idx) {
            T[] output = new T[arr.Length - 1];
            if(idx > 0) {
                System.Array.Copy(arr, output, idx);
            }
            if(idx < arr.Length - 1) {
                System.Array.Copy(arr, idx + 1, output, idx, arr.Length - idx - 1);
            }

            return output;
        }

        /// <summary>
        /// Copies the whole array and changes only the copy, so the caller's array stays as it was.
        /// </summary>
        public static T[] ReplaceElement<T>(this T[] arr, int idx, T elem) {
            T[] output = new T[arr.Length];
            System.Array.Copy(arr, output, arr.Length);

            output[idx] = elem;
            return output;
        }

        /// <summary>
        /// Yields count values going down from start, so (5,3) gives 5,4,3. A count of 0 or less
        /// yields nothing.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<int> ReverseRange(int start, int count) {
            int i = 0;
            int n = start;
            while(i < count) {
                yield return n;
                n--;
                i++;
            }
        }
    }
