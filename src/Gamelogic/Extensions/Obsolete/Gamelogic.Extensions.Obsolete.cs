using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using Debug = UnityEngine.Debug;

namespace Gamelogic.Extensions.Obsolete
{
	
	/**
	Do not use.
	**/
	public static class GLMathf
	{
		/**
		Use GLMathf.Sign instead. This function gives the same result.
		**/
		[Obsolete("Use GLMathf.Sign instead.")]
		public static int Sine(float x)
		{
			// Forwards to Gamelogic.Extensions.GLMathf.Sign and adds no behaviour of its own.
			return Gamelogic.Extensions.GLMathf.Sign(x);
		}
		
		/**
		Do not use.
		Use GLMathf.Sign instead. This function gives the same result.
		**/
		[Obsolete("Use GLMathf.Sign instead.")]
		public static int Sine(int x)
		{
			// Forwards to the int overload of Gamelogic.Extensions.GLMathf.Sign.
			return Gamelogic.Extensions.GLMathf.Sign(x);
		}
	}

}

namespace Gamelogic.Extensions.Obsolete
{
	
	/**
	Don't use this obsolete class.
	
	Holds a list of elements that serves as a batch; <see cref="Next"/> returns the whole list.
	**/
	[Gamelogic.Extensions.Internal.Version(1, 2, 0)]
	[Obsolete("Use the static functions in Gamelogic.Generators.Generator instead.")]
	public class BatchGenerator<T> : IGenerator<IEnumerable<T>>, IGenerator
	{
		///Initializes a new instance of the <see cref="BatchGenerator{T}"/> class.
		public BatchGenerator()
		{
			this.batchTemplate = new List<T>();
		}

		///Initializes a new instance of the <see cref="BatchGenerator{T}"/> class with a template.
		///<param name="batchTemplate">The template that the batch is initialized from.</param>
		public BatchGenerator(IEnumerable<T> batchTemplate)
		{
			// ToList copies the sequence, so later changes to the argument do not reach the
			// template. A null argument throws ArgumentNullException.
			this.batchTemplate = batchTemplate.ToList();
		}

		///A list which will be the basis for batches generated.
		public List<T> batchTemplate;
				
		//-------------------------------------------------------------------------------------------
		
		#region IGenerator<IEnumerable<T>> Members
		
		///<inheritdoc/>
		public void Add(T batchElement)
		{
			// Duplicates are kept, and each copy appears in every batch.
			batchTemplate.Add(batchElement);
		}

		///<inheritdoc/>
		public void Remove(T batchElement)
		{
			// Removes only the first equal element. A missing element leaves the list unchanged.
			batchTemplate.Remove(batchElement);
		}

		///<inheritdoc/>
		public IEnumerable<T> Next()
		{
			// Returns the template list itself, not a copy. Later Add or Remove calls change
			// batches already handed out.
			return batchTemplate;
		}
		
		#endregion

		#region IGenerator Members
		
		/// <summary>
		/// The explicit implementation gives non-generic callers the same list, typed as object.
		/// </summary>
		object IGenerator.Next()
		{
			return Next();
		}
		
		#endregion
	}
}
