/*
 * Pairs an aspect type with its crosscut flag in two public fields.
 */
using System;
namespace NAop.AopConfiguration
{
	public class AspectClassInfo
	{
		public Type Type;
		public bool Crosscuted;
	}
}
