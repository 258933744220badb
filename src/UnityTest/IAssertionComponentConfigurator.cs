/*
 * Write-only settings for when an AssertionComponent runs its checks, either by frame count or by
 * time, with a getter for the configured component.
 */
using UnityEngine;

namespace UnityTest
{
    public interface IAssertionComponentConfigurator
    {
        int UpdateCheckStartOnFrame
        {set;}

        int UpdateCheckRepeatFrequency
        {set;}

        bool UpdateCheckRepeat 
        {set;}

        float TimeCheckStartAfter
        {set;}
		
        float TimeCheckRepeatFrequency
        {set;}
		
        bool TimeCheckRepeat 
        {set;}

        AssertionComponent Component
        {get;}
    }
}
