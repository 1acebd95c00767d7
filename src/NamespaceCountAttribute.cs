/*
 * An attribute holding a namespace name and a count, both set by its constructor.
 */
using System;

public class NamespaceCountAttribute : Attribute 
{ 
    public string TargetNamespace;
    public int count;
    public NamespaceCountAttribute(int count, string targetNamespace) { this.count = count; this.TargetNamespace = targetNamespace; }
}
