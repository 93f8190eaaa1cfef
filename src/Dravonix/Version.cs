/*
 * Exposes the build's revision and branch as static read-only strings.
 */
using System;

namespace Dravonix
{
    public class Version
	{
		public static readonly string revision = "6852";
		public static readonly string branch = "qa_android";
	}
}
