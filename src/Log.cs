/*
 * Joins any number of values with a tab after each one, writes the result to the Unity console and
 * returns it.
 */
using System.Text;
using UnityEngine;

public static class Log
{
    public static string l(params object[] data)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                builder.Append(data[i].ToString());
                builder.Append("\t");
            }
            string final = builder.ToString();
            Debug.Log(final);
            return final;
        }
}
