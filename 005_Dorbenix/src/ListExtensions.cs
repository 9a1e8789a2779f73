/*
 * Shuffles any list in place with the Fisher–Yates method, drawing from one random generator
 * shared by every call.
 */
using System;
using System.Collections.Generic;

public class ListExtensions
{
    private static readonly Random _random = new Random();

    public static void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = _random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
