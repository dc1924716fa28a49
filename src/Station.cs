/*
 * Holds a station's ID and name; ToString returns the name when it is non-null and otherwise falls
 * back to the type name.
 */
namespace Zenrolor.Controls.Compressor
{
   public class Station
    {
       public string StationID { get; set; }

       public string StationName { get; set; }

       public override string ToString()
       {
           if (StationName != null)
           {
               return StationName;
           }
           else
           {
               return base.ToString();
           }
       }

    }
}
