/*
 * Builds resource paths under card/base from CharaMaster enum values and loads them as Texture2D
 * through ResourceManager.LoadTexture. Each method formats the enum's integer value into a
 * zero-padded file name.
 */
using UnityEngine;

public class CardResourceManager
{
    public static Texture2D LoadTexture_CardType(CharaMaster.Range range , CharaMaster.Element elmentl )
    {

        // WITHOUTACTION uses only the range number. Other ranges append the element, so range 2
        // with element 3 loads "card/base/type_002_3".
        if( range == CharaMaster.Range.WITHOUTACTION )
        {
            return ResourceManager.LoadTexture( string.Format("card/base/type_{0:000}",(int)range));        
        }else{            


            return ResourceManager.LoadTexture( string.Format("card/base/type_{0:000}_{1}",(int)range,(int)elmentl));        
        }
    }

    public static Texture2D LoadTexture_Elementl( CharaMaster.Element type)
    {

        // {0:00} pads to two digits, so element 4 loads "card/base/elemental_04".
        return ResourceManager.LoadTexture(string.Format(
			 "card/base/elemental_{0:00}",  //使うパーツ名
			 (int)type      
			 ));

    }
    public static Texture2D LoadTexture_TribeType(CharaMaster.Type type)
    {
        return ResourceManager.LoadTexture(string.Format(

			 "card/base/TribeType_{0:00}",  //使うパーツ名
			 (int)type      

			 ));
    }    

    public static Texture2D LoadTexture_RareType(CharaMaster.Rare type)
    {
       
        return ResourceManager.LoadTexture(string.Format(

			 "card/base/Rarity_{0:00}",  //使うパーツ名
			 (int)type      
			 ));        
    }
}
