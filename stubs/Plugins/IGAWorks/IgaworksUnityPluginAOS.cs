// Stands in for the IGAWorks Unity plug-in for Android (IgaworksUnityPluginAOS with Common, Adbrix, Adpopcorn):
// an ad/analytics SDK that does nothing.
using UnityEngine;

public class IgaworksUnityPluginAOS : MonoBehaviour
{
    public enum Gender
    {
        MALE,
        FEMALE
    }

    public static void InitPlugin()
    {
    }

    public static class Common
    {
        public static void startApplication()
        {
        }

        public static void startSession()
        {
        }

        public static void endSession()
        {
        }

        public static void setUserId(string userId)
        {
        }
    }

    public static class Adbrix
    {
        public static void setAge(int age)
        {
        }

        public static void setGender(Gender gender)
        {
        }

        public static void firstTimeExperience(string activityName)
        {
        }

        public static void retention(string activityName)
        {
        }

        public static void buy(string activityName)
        {
        }
    }

    public static class Adpopcorn
    {
        /// <summary>
        /// No offer wall opens, where the plug-in would show one over the game.
        /// </summary>
        public static void openOfferwall()
        {
        }
    }
}
