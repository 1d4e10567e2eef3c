using System.Reflection;

	/// <remarks>Byte array utilities</remarks>
    internal sealed class ByteArrays {
		/// <summary>
		/// Determine if two <typeparamref>byte</typeparamref> arrays are equal
		/// </summary>
		/// <param name="array1">A <typeparamref>byte</typeparamref> array to compare to <c>array2</c></param>
		/// <param name="array2">A <typeparamref>byte</typeparamref> array to compare to <c>array1</c></param>
		/// <returns><c>true</c> if the two arrays are equal; <c>false</c> otherwise</returns>
        public static bool AreEqual(byte[] array1, byte[] array2) {
			// The same reference counts as equal before any null check, so two nulls are equal.
			if (array1 == array2) { return true; }
			// Exactly one null is unequal. Past this point both arrays are non-null for the
			// content compare.
			if (array1 == null || array2 == null) { return false; }

			return HaveSameContent(array1, array2);
		}

		/// <summary>
		/// Returns a copy of <c>sample</c>, or <c>null</c> when it is <c>null</c>.
		/// </summary>
		public static byte[] CopyOf(byte[] sample) {
            // Clone gives a separate buffer, so later writes to the copy do not reach sample.
            if (sample != null) { return (byte[])sample.Clone(); }
            return null;
        }

        /// <summary>
        /// Null and empty both hash to 0. Each byte is shifted left by its index mod 4, so {1, 1}
        /// gives 1 ^ 2 = 3. Equal content always gives an equal hash.
        /// </summary>
        public static int HashOf(byte[] data) {
            int calcHashCode = 0;
            if (data != null)
            {
                for (int imod = 0; imod != data.Length; imod++)
                {
                    calcHashCode ^= data[imod] << (imod % 4);
                }
            }
            return calcHashCode;
        }

        private static bool HaveSameContent(byte[] indate, byte[] outdate) {
            // Unequal lengths end the compare early. This also keeps the loop index inside
            // outdate.
            if (indate.Length != outdate.Length)
            {
                return false;
            }
            for (int iIndex = 0; iIndex < indate.Length; iIndex++)
            {
                if (indate[iIndex] != outdate[iIndex])
                {
                    return false;
                }
            }
            return true;
        }
    }

	/// <remarks>
	/// Value holding a target object together with one of its fields.
	/// </remarks>
	internal sealed class FieldReference : UnsupportedValue {
		private object target;
		private FieldInfo field;

		public FieldReference() : base () {}

		/// <summary>
		/// Returns the target object.
		/// </summary>
		/// <returns>The current value of <c>target</c></returns>
        public object GetTarget() {
			return target;
		}

		/// <summary>
		/// Sets the target object.
		/// </summary>
		/// <param name="target">The value to set <c>target</c> to.</param>
        public void SetTarget(object target) {
            this.target = target;
        }

		/// <summary>
		/// Returns the referenced field.
		/// </summary>
		/// <returns>The current value of <c>field</c></returns>
        public FieldInfo GetField() {
            return field;
        }

		/// <summary>
		/// Sets the referenced field.
		/// </summary>
		/// <param name="field">The value to set <c>field</c> to.</param>
        public void SetField(FieldInfo field) {
            this.field = field;
        }

        public override ValueKind GetKind() {
            return ValueKind.Field;
        }

        /// <summary>
        /// kb is copied from source before the kind check, so it is already taken even when a
        /// non-field source throws ArgumentOutOfRangeException.
        /// </summary>
        public override TypedValue AssignFrom(TypedValue source) {
            kb(source.kb());
            ValueKind kind = source.GetKind();
            if (kind == ValueKind.Field)
            {
                FieldReference other = (FieldReference)source;
                this.SetTarget (other.GetTarget());
                this.SetField (other.GetField());
            }
            else
            {
                throw new System.ArgumentOutOfRangeException();
            }
            return this;
        }

        /// <summary>
        /// The copy shares the same target object and FieldInfo instances and carries the same kb
        /// value.
        /// </summary>
        public override TypedValue __n2140a959c47d409a1acff8f7()
        {
            FieldReference copy = new FieldReference();
            copy.SetTarget (this.target);
            copy.SetField (this.field);
            copy.kb(kb());
            return copy;
        }
    }
