using System;
using System.Collections.Generic;

namespace utils
{
    /// <summary>
    /// Binary min-heap kept in a 1-based array: slot 0 is a scratch cell, the children of i are 2i
    /// and 2i+1, and theSize is the last used slot.
    /// </summary>
    public class PriorityQueue<T>
    {
        private const int defaultCapacity = 100;
        private int theSize;
        private T[] theArray;
        private IComparer<T> theComparer;

        /// <summary>
        /// Orders by T's own comparison (Comparer<T>.Default).
        /// </summary>
        public PriorityQueue()
            : this(Comparer<T>.Default)
        {
        }

        public PriorityQueue(IComparer<T> comparer)
        {
            theArray = new T[defaultCapacity];
            theComparer = comparer;
        }

        public PriorityQueue(IEnumerable<T> collection)
        {
            theComparer = Comparer<T>.Default;
            ICollection<T> coll = collection as ICollection<T>;
            int index;

            if (coll!=null)
            {
                theSize = coll.Count;
                // Leaves room for slot 0 plus about 10% growth; e.g. 20 items give an array of 24.
                theArray = new T[(theSize+2)*11/10];
                // Copying starts at index 1 to keep the 1-based layout.
                coll.CopyTo(theArray,1);
            }else{
                theArray = new T[defaultCapacity];
                index = 1;
                foreach(var obj in collection){
                    // Grows before writing so the index never runs past the array.
                    if (index == theArray.Length)
                        Array.Resize<T>(ref theArray, theArray.Length * 2);
                    theArray[index++] = obj;
                    theSize++;
                }
            }
            BuildHeap();
        }



        /// <summary>
        /// Returns true if PQ contains val.
        /// </summary>
        /// <param name="val">Val.</param>
        public bool Contains(T val){
            for (int i = 1; i <= theSize; i++) {
                // Linear scan, O(n); val must not be null or Equals throws.
                if(val.Equals(theArray[i])){
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        public void Add(T item)
        {
            //Resize theArray if neccesary
            if (theSize + 1 == theArray.Length)
                Array.Resize<T>(ref theArray, theArray.Length == 0 ? defaultCapacity : theArray.Length * 2);

            //Percolate item up to an appropriate node
            int hole = ++theSize;
            // Placing the item in slot 0 stops the upward loop at the root, since Compare(item,
            // item) is never below zero.
            theArray[0] = item;
            for (; theComparer.Compare(item, theArray[hole / 2]) < 0; hole /= 2)
                theArray[hole] = theArray[hole / 2];

            //Place it in the found node
            theArray[hole] = item;
        }

        /// <summary>
        /// Drains the whole heap and re-adds every item not equal to val, so all copies of val go
        /// and the cost is O(n log n).
        /// </summary>
        public void Remove(T val){

            T[] temp = new T[theSize];
            int index = 0;
            while (Count > 0)
            {
                T obj = Remove();
                if(obj.Equals(val)){
                    continue;
                }
                temp[index] = obj;
                index++;
            }
            for (int i = 0; i < index; i++) {
                Add(temp[i]);
            }

        }

        /// <summary>
        /// Clears all elements on the PriorityQueue.
        /// </summary>
        public void Clear(){
            // Clears from slot 0 over theSize entries, so the scratch slot is reset too; the last
            // used slot theSize may keep its reference.
            Array.Clear(theArray,0,theSize);
            theSize = 0;
        }

        /// <summary>
        /// Removes the minimum.
        /// </summary>
        /// <returns>The min.</returns>
        public T Remove(){
            T minItem = GetMin();
            // The last leaf fills the root and is then sifted down; GetMin throws first when the
            // queue is empty.
            theArray[1] = theArray[theSize--];
            PercolateDown(1);
            return minItem;
        }






        /// <summary>
        /// Returns the min value of the queue without removing it.
        /// </summary>
        /// <returns>The min.</returns>
        public T GetMin()
        {
            if (IsEmpty())
                throw new InvalidOperationException("The queue is empty.");
            return theArray[1];
        }

        /// <summary>
        /// Returns true if the queue is empty.
        /// </summary>
        /// <returns><c>true</c>, if the queue is empty, <c>false</c> otherwise.</returns>
        public bool IsEmpty()
        {
            return theSize == 0;
        }

        /// <summary>
        /// Returns a copy of the underlying array.
        /// </summary>
        public T[] ToArray(){
            // The copy holds the raw backing array, including slot 0 and unused capacity, not only
            // the items in heap order.
            T[] tmp = new T[theArray.Length];
            for (int i = 0; i < theArray.Length; i++) {
                tmp[i] = theArray[i];
            }
            return tmp;
        }

        /// <summary>
        /// Number of items stored in the queue.
        /// </summary>
        /// <value>The number of items.</value>
        public int Count
        {
            get { return theSize; }
        }



        /// <summary>
        /// Create a heap. O(N).
        /// </summary>
        private void BuildHeap()
        {
            // Only slots up to theSize/2 have children, so sifting those down from last to first
            // heapifies in O(n).
            for (int num = theSize / 2; num > 0; num--)
                PercolateDown(num);
        }

        /// <summary>
        /// Internal method to Percolate down in theArray. (A helper function)
        /// </summary>
        /// <param name="hole">the index at which the percolate begins</param>
        private void PercolateDown(int hole)
        {
            int child;
            //Use a temporary variable to ease the comparison of nodes
            T tmp = theArray[hole];

            //While we don't pass the last node...
            for (; hole * 2 <= theSize; hole = child)
            {
                //Calculate where the left child is
                child = hole * 2;

                //If right child isn't rightmost leaf and is less than its left sibling
                //then it is the smallest
                if (child != theSize && theComparer.Compare(theArray[child + 1], theArray[child]) < 0)
                    child++;

                //If the smallest child is smaller than the parent, move the child up
                //else were done
                if (theComparer.Compare(theArray[child], tmp) < 0)
                    theArray[hole] = theArray[child];
                else
                    break;
            }

            //Place parent in the found node
            theArray[hole] = tmp;
        }
        
    }


}
