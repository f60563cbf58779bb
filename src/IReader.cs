using UnityEngine;

/*
 * Interface for reading serialized data from various formats.
 */
public class IReader : ISerializer
{

}
