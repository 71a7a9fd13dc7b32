/*
 * Picks a random element from a list and throws a UnityException when there is none to pick.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Dallevex.Generic{
    public static class ListExtensions
    {
        public static T GetRandom<T>(this List<T> input)
        {
            try{
                // Random.Range with ints excludes the upper bound, so the index is 0 to Count − 1.
                // An empty list gives index 0, which throws, and the fallback throws again before
                // the UnityException is raised.
                return input[Random.Range(0, input.Count)];
            }catch{
                try{
                    return input[0];
                }catch{
                    throw new UnityException("Could not get the random element from the collection");
                    
                }
            }
        }
    }
}
