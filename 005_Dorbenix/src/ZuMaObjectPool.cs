/*
 * Keeps idle objects made by the supplied factory. The constructor prebuilds a given number,
 * GetObject takes the most recently added one and makes three more when the pool is empty, and
 * AddObject returns an object to the pool. counter is never changed here; callers maintain it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//函数式编程
public class ZuMaObjectPool<T>
{
    public int counter;

    private List<T> pool = new List<T>();

    private Func<T> func;

    public ZuMaObjectPool(Func<T> func, int count)
    {
        this.func = func;
        InstanceObject(count);
    }

    public T GetObject()
    {
        int idx = pool.Count;
        while (idx-- > 0)
        {
            var t = pool[idx];
            pool.RemoveAt(idx);
            return t;
        }
        InstanceObject(3);
        return GetObject();
    }

    public void AddObject(T t)
    {
        pool.Add(t);
    }

    void InstanceObject(int count)
    {
        for (int i = 0; i < count; i++)
        {
            pool.Add(func.Invoke());
        }
    }

    public List<T> ClearPool()
    {
        return pool;
    }
}
