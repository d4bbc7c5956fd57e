using UnityEngine;

public class StoreKind
{
    public const byte ALL_STORE_EXCEPT_KOREAN = 0;			//非韓國就為ANDROID_GOOGLE
    public const byte APPLE_ONLY = 1; 		//apple store 
    public const byte GOOGLE_ONLY = 2;   	//google store
    public const byte TSTORE_ONLY = 3;	    //韓國 Tstore
    public const byte NSTORE_ONLY = 4;    //韓國naver商店改成NSTORE
    public const byte OLLEH_ONLY = 5;		//韓國 Oleh
    public const byte U_PLUS_STORE_ONLY = 6; 	//韓國 U+
    public const byte FACEBOOK_ONLY = 60;//facebook
    public const byte OTHER = 90;			//other
}
