/*
 * Property attribute carrying the dictionary key Code and IsOptional, which decides whether a
 * missing key is tolerated.
 */
using System;

namespace Obravel.Operations.Types
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ObjectDataMemberAttributeBase : Attribute
    {
        public byte Code { get; set; }
        /// <summary>
        /// Defaults to false, so a missing key makes SetObjectFromDictionary throw.
        /// </summary>
        public bool IsOptional { get; set; }
    }
}
