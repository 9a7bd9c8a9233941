/*
 * Contract for items kept in a heap: comparable, and tracking their own heap index.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; }
}
