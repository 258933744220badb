/*
 * Composite pool key of object name and component type name; Equals compares both strings by
 * value, so two separately built keys with equal names match.
 */
namespace ui
{
    public struct KeyPair
    {
        public readonly string objName;
        public readonly string typeName;
        public KeyPair(string objName, string typeName)
        {
            this.objName = objName;
            this.typeName = typeName;
        }

        public override bool Equals(object obj)
        {
            if (obj is KeyPair)
            {
                KeyPair pair = (KeyPair)obj;
                return pair.objName == objName && pair.typeName == typeName;
            }
            return false;
        }
    }
}
