/*
 * Keeps a capacity and a current amount for each game resource type, in two dictionaries. Capacity
 * is set on its own and reads back as 0 when unset. addResource changes the amount by a signed
 * delta and, once the type already has an amount, clamps the result between 0 and the stored
 * capacity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CYMEZO.UIData
{
    /// <summary>
    /// Resource data manager. 管理资源（包括金币，元宝，体力，酒壶）
    /// </summary>
    public class ResourceDataManager
    {
        /// <summary>
        /// For any type that already has an amount, a capacity entry must exist before the next
        /// addResource, since the clamp indexes this dictionary directly.
        /// </summary>
        private Dictionary<model.GameResource, int> resourcesCapacity = new Dictionary<model.GameResource, int>();
        private Dictionary<model.GameResource, int> resourcesValue = new Dictionary<model.GameResource, int>();

        public void setResourceCapacity(model.GameResource type, int capacity)
        {
            if (resourcesCapacity.ContainsKey(type))
            {
                resourcesCapacity[type] = capacity;
            }
            else
            {
                resourcesCapacity.Add(type, capacity);
            }
        }

        public int getResourceCapacity(model.GameResource type)
        {
            if (resourcesCapacity.ContainsKey(type))
            {
                return resourcesCapacity[type];
            }

            return 0;
        }

        public int getResourceValue(model.GameResource type)
        {
            if (resourcesValue.ContainsKey(type))
            {
                return resourcesValue[type];
            }

            return 0;
        }

        public void addResource(model.GameResource type, int value)
        {
            if (resourcesValue.ContainsKey(type))
            {
                // Example: with capacity 100, amount 90 plus 20 gives 100; amount 10 minus 30
                // gives 0; amount 10 plus 5 gives 15.
                if (resourcesValue[type]+value < 0)
                {
                    resourcesValue[type] = 0;
                }
                else if (resourcesValue[type]+value > resourcesCapacity[type])
                {
                    resourcesValue[type] = resourcesCapacity[type];
                }
                else
                {
                    resourcesValue[type] += value;
                }
            }
            else
            {
                // The first add for a type only floors the amount at 0 (e.g. -5 stores 0, 30
                // stores 30) and does not read capacity.
                int realValue = Mathf.Max(value, 0);
                resourcesValue.Add(type, realValue);
            }
        }
    }
}
