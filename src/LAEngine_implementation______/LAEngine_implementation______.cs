/*
 * Declares an empty class tagged with an empty marker attribute.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WPFObjects;


namespace LAEngine_implementation______
{
  [ImplementationMarker]
  public class LAEngine_implementation______ {}

  public class ImplementationMarkerAttribute : Attribute
  {
  }
}
