using UnityEngine;

/*
 * Interface for writing serialized data to various output formats.
 */
public class IWriter : ISerializer
{

}
