/*
 * Static factory method that takes an XmlDocument, creates an IntroductionManager and returns null
 * to its caller.
 */
using OBRONEX.IntroSystem;

namespace COTK.Factory
{
    using System.Xml;  

    public class IntroductionFactory  
    {
        public IntroductionFactory()  
        {  
        }

        public static IntroductionManager createIntroductionManager(XmlDocument doc)   
        {   
            IntroductionManager im = new IntroductionManager();  
            return null;
             
        }  
    }
}
