/*
 * Decides whether a type counts as primitive: CLR primitives, any enum, and a fixed list that adds
 * string, decimal, Guid, DateTime, DateTimeOffset and TimeSpan.
 */
using UnityEngine;

/*
 * Type conversion information used by the Serializer and Deserializer.
 */
public static class TypeInfo
{
    public static bool IsPrimitive( System.Type t )
    {
        if (t.IsPrimitive) {
            return true;
        }

        System.Type[] types = { typeof( System.Enum ), typeof( string ), typeof( char ), typeof( bool ), typeof( byte ), typeof( short ),
          typeof( int ), typeof( long ), typeof( float ), typeof( double ), typeof( decimal ), typeof( sbyte ), typeof( ushort ), 
          typeof( uint ), typeof( ulong ), typeof( System.Guid ), typeof( System.DateTime ), typeof( System.DateTimeOffset ), 
          typeof( System.TimeSpan ) };

        // Each enum type is looked up as System.Enum, so an enum such as Button matches; an
        // unlisted type such as Vector3 gives -1 and false.
        int index = System.Array.IndexOf( types, t.IsEnum ? typeof( System.Enum ) : t );
        if (index != -1) {
            return true;
        }
        return false;
    }
}
