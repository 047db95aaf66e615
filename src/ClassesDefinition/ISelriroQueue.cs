/*
 * Defines a generic queue contract with timed enqueue and dequeue, bulk dequeue into a caller's
 * list, and purging, on top of ICollection and ICloneable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selriro.Common.ClassesDefinition
{
	public interface ISelriroQueue<T>: ICollection, ICloneable
	{
		void Enqueue(T item, int timeout);
		T Dequeue(int timeout);
		int DequeueBulk(int timeout, ref List<T> list);
		void Purge();
	}
}
