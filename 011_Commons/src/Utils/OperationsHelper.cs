/*
 * Adds, subtracts, multiplies and divides two boxed numbers whose types are known only at run
 * time, and returns a boxed result of the type C# gives the same expression written with those
 * static types. All four public methods go through apply. On its first call, apply fills one
 * shared static dictionary, keyed by the operation plus the exact runtime types of both operands,
 * with one lambda for each supported pair. Each lambda unboxes both values to their exact types
 * and lets the compiler's numeric promotion pick the result type, so byte + byte yields an int. A
 * pair with no entry ends in a FormatException; this covers every non-numeric type and the numeric
 * mixes C# will not compile. The table is filled under a lock, and after a complete fill it is
 * only read.
 */
using System;
using System.Collections.Generic;

namespace Commons.Utils
{
    /// <summary>
    /// Provee los métodos auxiliares para realizar operaciones matematicas entre los diferentes tipos. 
    /// en base a las reglas del lenguaje
    /// </summary>
    public sealed class OperationsHelper
    {

        #region Nested Types

        /// <summary>
        /// Delegado encargado execuction de las operaciones a realizar.
        /// </summary>
        /// <param name="v1">Valor del primer operando</param>
        /// <param name="v2">Valor del segundo operando</param>
        /// <returns>El resultado de la operacion</returns>
        private delegate object Operation(object v1, object v2);

        /// <summary>
        /// Determina el tipo de operaccion
        /// </summary>
        private enum OperationType
        {
            /// <summary>
            /// Each value is the first part of a table key, so operand types registered under ADD
            /// say nothing about SUBSTRACT. initialize gives each of the four values its own 132
            /// operand pairs. A new value added here stays unusable until initialize registers
            /// lambdas for it; until then apply throws FormatException for it.
            /// </summary>
            ADD, SUBSTRACT, MULTIPLY, DIVIDE
        }

        /// <summary>
        /// Identifica la operación
        /// </summary>
        private struct OperationDescription
        {
            /// <summary>
            /// Operation
            /// </summary>
            public OperationType Operation;
            /// <summary>
            /// Type1
            /// </summary>
            public Type Type1;
            /// <summary>
            /// Type2
            /// </summary>
            public Type Type2;

            /// <summary>
            /// Equals
            /// </summary>
            /// <param name="obj">object</param>
            /// <returns>bool</returns>
            public override bool Equals(object obj) {
                // The dictionary passes this method other stored keys, so obj is normally a boxed
                // OperationDescription. Null is answered before the cast because unboxing null
                // into a struct would throw.
                if (obj == null)
                    return false;
                // The unboxing cast throws InvalidCastException when obj is of any other type, so
                // this Equals only answers comparisons between descriptions or against null.
                OperationDescription other = (OperationDescription)obj;

                // All three parts must match, and order matters: (int, long) and (long, int) are
                // separate keys with separate lambdas. Types compare as runtime Type objects, so a
                // boxed enum whose underlying type is int still does not match typeof(int).
                return other.Operation.Equals(Operation) && other.Type1.Equals(Type1) && other.Type2.Equals(Type2);
            }

            /// <summary>
            /// GetHashCode
            /// </summary>
            /// <returns>int</returns>
            public override int GetHashCode() {
                // XOR mixes the three hashes cheaply but ignores order, so (ADD, int, long) and
                // (ADD, long, int) hash alike. When both types are equal, as in (ADD, int, int),
                // the two type hashes cancel and only the operation's hash remains. Equals still
                // tells all these keys apart, so lookups return the right lambda.
                return Operation.GetHashCode() ^ Type1.GetHashCode() ^ Type2.GetHashCode();
            }
        }

        #endregion Nested Types


        #region Attributes

        /// <summary>
        /// Lock for initializing the <see cref="operations"/>
        /// </summary>
        private static readonly object syncLock = new object();

        /// <summary>
        /// Mantiene la lista de operaciones
        /// </summary>
        private static Dictionary<OperationDescription, Operation> operations = null;

        /// <summary>
        /// Determines if the dictionary has been filled.
        /// </summary>
        private static bool initialized = false;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Get the <see cref="operations"/> list.
        /// </summary>
        private static Dictionary<OperationDescription, Operation> Operations {
            get {
                // The unlocked null test keeps every read after the first one free of locking.
                // syncLock is used because the dictionary that later serves as a lock object does
                // not exist yet at this point.
                if (operations == null) {
                    lock (syncLock) {
                        // Second test inside the lock: two threads that both saw null queue up
                        // here, and only the first creates the dictionary. Without this check the
                        // second thread would replace it, and entries already added to the first
                        // instance would be lost.
                        if (operations == null) {
                            // Capacity 528 equals the number of entries initialize adds: 132
                            // operand pairs for each of the four operations. The table is
                            // therefore sized once and does not grow while it is being filled.
                            // Registering more pairs than that still works; the dictionary simply
                            // resizes.
                            operations = new Dictionary<OperationDescription, Operation>(528);
                        }
                    }
                }

                // Every caller gets this same instance, which is why apply and addOperation can
                // use it as their lock object. It is a different object from syncLock, which only
                // guards creation.
                return operations;
            }
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Agrega una el delegado operation identificado por las claves specificadas a la tabla
        /// </summary>
        /// <param name="operationType">Operacion</param>
        /// <param name="type1">Tipo del objeto v1</param>
        /// <param name="type2">Tipo del objeto v2</param>
        /// <param name="operation">Operacion a ejecutar</param>
        private static void addOperation(OperationType operationType, Type type1, Type type2, Operation operation) {
            // Locking on the dictionary serializes writers with apply's initialization. apply
            // already holds this same lock when it calls initialize, and Monitor locks are
            // reentrant, so the nested lock taken here by that thread does not block.
            lock (Operations) {
                // Dictionary.Add throws ArgumentException for a key already present, so each
                // (operation, type1, type2) triple may be registered only once. A duplicate row in
                // initialize makes the first call to any public method fail with that exception.
                // The key types are not checked against the lambda's casts, so a mismatch only
                // shows up later as an InvalidCastException when that pair is used.
                Operations.Add(new OperationDescription() { Operation = operationType, Type1 = type1, Type2 = type2 }, operation);
            }
        }

        /// <summary>
        /// Operación generica entre 2 valores
        /// </summary>
        /// <param name="operationType"></param>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        private static object apply(OperationType operationType, object value1, object value2) {
            //initialize all the operations
            if (!initialized) {
                // The outer test on initialized skips the lock once the table is filled. The inner
                // test, made while holding the dictionary's lock, stops a thread that was waiting
                // here from running initialize a second time and hitting duplicate keys.
                lock (Operations) {
                    if (!initialized) {
                        // initialized becomes true only after initialize returns. If a
                        // registration throws, the flag stays false and the next call runs
                        // initialize again from the top. The entries added before the failure are
                        // still in the dictionary, so that rerun fails on the first of them with
                        // ArgumentException.
                        initialize();
                        initialized = true;
                    }
                }
            }

            // The key uses the exact runtime types of the boxed values, with no widening: a boxed
            // short 2 and a boxed int 3 look up (short, int), not (int, int). A null value1 or
            // value2 makes GetType throw NullReferenceException here, before any lookup. A
            // nullable holding a value boxes as its underlying type, so int? 5 is looked up as
            // int.
            OperationDescription description = new OperationDescription() { Operation = operationType, Type1 = value1.GetType(), Type2 = value2.GetType() };

            // Every pair without an entry ends here. That covers non-numeric types such as string
            // or bool, and the numeric mixes initialize leaves out: decimal with double or float,
            // and ulong with int, long, short or sbyte, which C# also rejects for variables of
            // those types. string.Format calls ToString on both values to put them in the message.
            if (!Operations.ContainsKey(description))
                throw new FormatException(string.Format("the operation ({0}) could not be applied for the specified arguments ({1} and {2}).",
                    operationType.ToString(), value1, value2));

            // Second lookup with the same key, now known to exist. The lambda unboxes both values
            // and returns its result boxed as object, so Add(byte 200, byte 100) hands back a
            // boxed int 300. Exceptions raised by the arithmetic itself, such as
            // DivideByZeroException or OverflowException, pass straight out to the caller.
            return Operations[description](value1, value2);
        }

        /// <summary>
        /// initialize
        /// </summary>
        private static void initialize() {

			#region add
			
			// Each cast inside a lambda must name the exact boxed type, because unboxing to any
			// other type throws. The operator then follows C#'s binary numeric promotion, so the
			// result type comes from the language, not from this table. Both bytes become int
			// before adding: byte 200 + byte 100 returns int 300, not a wrapped byte 44.
			addOperation(OperationType.ADD, typeof(byte), typeof(byte), new Operation((v1, v2) => (byte)v1 + (byte)v2));
			// A char takes part as its UTF-16 code unit value, and the pair promotes to int: byte
			// 1 + char 'A' returns int 66.
			addOperation(OperationType.ADD, typeof(byte), typeof(char), new Operation((v1, v2) => (byte)v1 + (char)v2));
			// Both sides are cast to decimal before adding, which gives the decimal result C#
			// would give anyway: byte 3 + decimal 0.25 returns decimal 3.25. Decimal arithmetic
			// throws OverflowException when a result leaves decimal's range, whatever the build's
			// overflow setting.
			addOperation(OperationType.ADD, typeof(byte), typeof(decimal), new Operation((v1, v2) => (decimal)(byte)v1 + (decimal)v2));
			// The byte widens to double, so byte 1 + double 0.5 returns double 1.5. Double sums
			// never throw; a result beyond double's range becomes infinity.
			addOperation(OperationType.ADD, typeof(byte), typeof(double), new Operation((v1, v2) => (byte)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(float), new Operation((v1, v2) => (byte)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(int), new Operation((v1, v2) => (byte)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(long), new Operation((v1, v2) => (byte)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(sbyte), new Operation((v1, v2) => (byte)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(short), new Operation((v1, v2) => (byte)v1 + (short)v2));
			// byte and uint promote to uint, so byte 5 + uint 10 returns uint 15. With overflow
			// checking off, the C# default, uint 4294967295 + byte 1 wraps to uint 0; with
			// checking on, it throws OverflowException.
			addOperation(OperationType.ADD, typeof(byte), typeof(uint), new Operation((v1, v2) => (byte)v1 + (uint)v2));
			// byte can meet ulong because it is unsigned and widens to ulong without loss; byte 1
			// + ulong 2 returns ulong 3.
			addOperation(OperationType.ADD, typeof(byte), typeof(ulong), new Operation((v1, v2) => (byte)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(byte), typeof(ushort), new Operation((v1, v2) => (byte)v1 + (ushort)v2));

			// Two chars are added as code unit values and promoted to int, never joined into text:
			// char 'a' + char 'b' returns int 195.
			addOperation(OperationType.ADD, typeof(char), typeof(byte), new Operation((v1, v2) => (char)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(char), new Operation((v1, v2) => (char)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(decimal), new Operation((v1, v2) => (decimal)(char)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(double), new Operation((v1, v2) => (char)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(float), new Operation((v1, v2) => (char)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(int), new Operation((v1, v2) => (char)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(long), new Operation((v1, v2) => (char)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(sbyte), new Operation((v1, v2) => (char)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(short), new Operation((v1, v2) => (char)v1 + (short)v2));
			// char is unsigned, so char with uint stays uint: char 'A' + uint 1 returns uint 66.
			addOperation(OperationType.ADD, typeof(char), typeof(uint), new Operation((v1, v2) => (char)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(ulong), new Operation((v1, v2) => (char)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(char), typeof(ushort), new Operation((v1, v2) => (char)v1 + (ushort)v2));

			// The decimal rows have ten entries instead of twelve. double and float are missing
			// because C# has no implicit conversion between decimal and those binary floating
			// types, so apply throws FormatException for decimal paired with either one, in both
			// orders.
			addOperation(OperationType.ADD, typeof(decimal), typeof(byte), new Operation((v1, v2) => (decimal)v1 + (decimal)(byte)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(char), new Operation((v1, v2) => (decimal)v1 + (decimal)(char)v2));
			// decimal 0.1 + decimal 0.2 returns exactly 0.3, while the same values as doubles give
			// 0.30000000000000004.
			addOperation(OperationType.ADD, typeof(decimal), typeof(decimal), new Operation((v1, v2) => (decimal)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(int), new Operation((v1, v2) => (decimal)v1 + (decimal)(int)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(long), new Operation((v1, v2) => (decimal)v1 + (decimal)(long)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(sbyte), new Operation((v1, v2) => (decimal)v1 + (decimal)(sbyte)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(short), new Operation((v1, v2) => (decimal)v1 + (decimal)(short)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(uint), new Operation((v1, v2) => (decimal)v1 + (decimal)(uint)v2));
			// ulong converts to decimal without loss, so decimal 1 + ulong 18446744073709551615
			// returns decimal 18446744073709551616. A plain ulong sum of those two values would
			// wrap instead.
			addOperation(OperationType.ADD, typeof(decimal), typeof(ulong), new Operation((v1, v2) => (decimal)v1 + (decimal)(ulong)v2));
			addOperation(OperationType.ADD, typeof(decimal), typeof(ushort), new Operation((v1, v2) => (decimal)v1 + (decimal)(ushort)v2));

			// Each double row yields a double because the other operand is widened to double
			// first: double 0.5 + int 2 returns double 2.5. decimal is absent here for the same
			// reason as in the decimal rows.
			addOperation(OperationType.ADD, typeof(double), typeof(byte), new Operation((v1, v2) => (double)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(char), new Operation((v1, v2) => (double)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(double), new Operation((v1, v2) => (double)v1 + (double)v2));
			// The float widens to double with its float rounding kept, so double 0 + float 0.1
			// returns about 0.10000000149011612, not 0.1.
			addOperation(OperationType.ADD, typeof(double), typeof(float), new Operation((v1, v2) => (double)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(int), new Operation((v1, v2) => (double)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(long), new Operation((v1, v2) => (double)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(sbyte), new Operation((v1, v2) => (double)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(short), new Operation((v1, v2) => (double)v1 + (short)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(uint), new Operation((v1, v2) => (double)v1 + (uint)v2));
			// ulong widens to double implicitly, and values above 2 to the 53rd lose their lowest
			// bits in that conversion before the sum is formed.
			addOperation(OperationType.ADD, typeof(double), typeof(ulong), new Operation((v1, v2) => (double)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(double), typeof(ushort), new Operation((v1, v2) => (double)v1 + (ushort)v2));

			// A float result comes only from float with another float or with an integer type.
			// Paired with double, the result is double: float 1.5 + double 1 returns double 2.5.
			// decimal has no float row.
			addOperation(OperationType.ADD, typeof(float), typeof(byte), new Operation((v1, v2) => (float)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(char), new Operation((v1, v2) => (float)v1 + (char)v2));
			// This pair goes through double arithmetic, so the result is boxed as double, not
			// float, even though value1 was a float.
			addOperation(OperationType.ADD, typeof(float), typeof(double), new Operation((v1, v2) => (float)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(float), new Operation((v1, v2) => (float)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(int), new Operation((v1, v2) => (float)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(long), new Operation((v1, v2) => (float)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(sbyte), new Operation((v1, v2) => (float)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(short), new Operation((v1, v2) => (float)v1 + (short)v2));
			// uint widens to float implicitly, rounding to float's 24-bit precision: uint 16777217
			// becomes 16777216 before it is added to the float.
			addOperation(OperationType.ADD, typeof(float), typeof(uint), new Operation((v1, v2) => (float)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(ulong), new Operation((v1, v2) => (float)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(float), typeof(ushort), new Operation((v1, v2) => (float)v1 + (ushort)v2));

			// The int rows have eleven entries. ulong is left out because C# cannot find a common
			// type for int and ulong, so Add(int, ulong) throws FormatException. int + byte stays
			// int; with overflow checking off, int 2147483647 + byte 1 wraps to -2147483648.
			addOperation(OperationType.ADD, typeof(int), typeof(byte), new Operation((v1, v2) => (int)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(char), new Operation((v1, v2) => (int)v1 + (char)v2));
			// Both operands become decimal, so int 2 + decimal 0.5 returns decimal 2.5 with no
			// binary rounding.
			addOperation(OperationType.ADD, typeof(int), typeof(decimal), new Operation((v1, v2) => (decimal)(int)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(double), new Operation((v1, v2) => (int)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(float), new Operation((v1, v2) => (int)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(int), new Operation((v1, v2) => (int)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(long), new Operation((v1, v2) => (int)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(sbyte), new Operation((v1, v2) => (int)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(short), new Operation((v1, v2) => (int)v1 + (short)v2));
			// int and uint promote to long because neither type holds every value of the other:
			// int -1 + uint 4294967295 returns long 4294967294, with no wrap.
			addOperation(OperationType.ADD, typeof(int), typeof(uint), new Operation((v1, v2) => (int)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(int), typeof(ushort), new Operation((v1, v2) => (int)v1 + (ushort)v2));

			// long rows return long against every integer partner here, including uint, and float,
			// double or decimal against those. As with int, ulong has no long row.
			addOperation(OperationType.ADD, typeof(long), typeof(byte), new Operation((v1, v2) => (long)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(char), new Operation((v1, v2) => (long)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(decimal), new Operation((v1, v2) => (decimal)(long)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(double), new Operation((v1, v2) => (long)v1 + (double)v2));
			// long widens to float implicitly, so long 16777217 + float 0 returns float 16777216.
			// Precision is lost without any exception.
			addOperation(OperationType.ADD, typeof(long), typeof(float), new Operation((v1, v2) => (long)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(int), new Operation((v1, v2) => (long)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(long), new Operation((v1, v2) => (long)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(sbyte), new Operation((v1, v2) => (long)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(short), new Operation((v1, v2) => (long)v1 + (short)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(uint), new Operation((v1, v2) => (long)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(long), typeof(ushort), new Operation((v1, v2) => (long)v1 + (ushort)v2));

			// sbyte promotes to int before the addition, so sbyte -5 + byte 10 returns int 5.
			addOperation(OperationType.ADD, typeof(sbyte), typeof(byte), new Operation((v1, v2) => (sbyte)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(char), new Operation((v1, v2) => (sbyte)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(decimal), new Operation((v1, v2) => (decimal)(sbyte)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(double), new Operation((v1, v2) => (sbyte)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(float), new Operation((v1, v2) => (sbyte)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(int), new Operation((v1, v2) => (sbyte)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(long), new Operation((v1, v2) => (sbyte)v1 + (long)v2));
			// Promotion to int happens even for two sbytes: sbyte 127 + sbyte 1 returns int 128,
			// not a wrapped -128.
			addOperation(OperationType.ADD, typeof(sbyte), typeof(sbyte), new Operation((v1, v2) => (sbyte)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(short), new Operation((v1, v2) => (sbyte)v1 + (short)v2));
			// sbyte and uint promote to long because uint cannot hold a negative sbyte: sbyte -1 +
			// uint 1 returns long 0.
			addOperation(OperationType.ADD, typeof(sbyte), typeof(uint), new Operation((v1, v2) => (sbyte)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(sbyte), typeof(ushort), new Operation((v1, v2) => (sbyte)v1 + (ushort)v2));

			// short rows follow the sbyte ones. Sums with other small types are computed in int,
			// and ulong is missing.
			addOperation(OperationType.ADD, typeof(short), typeof(byte), new Operation((v1, v2) => (short)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(char), new Operation((v1, v2) => (short)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(decimal), new Operation((v1, v2) => (decimal)(short)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(double), new Operation((v1, v2) => (short)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(float), new Operation((v1, v2) => (short)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(int), new Operation((v1, v2) => (short)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(long), new Operation((v1, v2) => (short)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(sbyte), new Operation((v1, v2) => (short)v1 + (sbyte)v2));
			// short 32767 + short 1 returns int 32768, since both shorts become int first.
			addOperation(OperationType.ADD, typeof(short), typeof(short), new Operation((v1, v2) => (short)v1 + (short)v2));
			// short and uint promote to long: short -2 + uint 1 returns long -1.
			addOperation(OperationType.ADD, typeof(short), typeof(uint), new Operation((v1, v2) => (short)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(short), typeof(ushort), new Operation((v1, v2) => (short)v1 + (ushort)v2));

			// uint stays uint with byte, char, ushort or uint, becomes ulong with ulong, and
			// becomes long with any signed integer type. For example, uint 5 + int -7 returns long
			// -2.
			addOperation(OperationType.ADD, typeof(uint), typeof(byte), new Operation((v1, v2) => (uint)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(char), new Operation((v1, v2) => (uint)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(decimal), new Operation((v1, v2) => (decimal)(uint)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(double), new Operation((v1, v2) => (uint)v1 + (double)v2));
			// The explicit float cast on the uint matches the implicit conversion C# applies
			// anyway, so the result is float either way. uint 4294967295 becomes float 4294967296
			// before the sum.
			addOperation(OperationType.ADD, typeof(uint), typeof(float), new Operation((v1, v2) => (float)(uint)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(int), new Operation((v1, v2) => (uint)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(long), new Operation((v1, v2) => (uint)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(sbyte), new Operation((v1, v2) => (uint)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(short), new Operation((v1, v2) => (uint)v1 + (short)v2));
			// uint + uint stays uint. With overflow checking off, uint 3000000000 + uint
			// 3000000000 wraps to 1705032704.
			addOperation(OperationType.ADD, typeof(uint), typeof(uint), new Operation((v1, v2) => (uint)v1 + (uint)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(ulong), new Operation((v1, v2) => (uint)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(uint), typeof(ushort), new Operation((v1, v2) => (uint)v1 + (ushort)v2));

			// The ulong rows have only eight entries. int, long, short and sbyte are absent
			// because C# cannot combine a possibly negative signed integer with ulong, so those
			// pairs throw FormatException whichever operand comes first.
			addOperation(OperationType.ADD, typeof(ulong), typeof(byte), new Operation((v1, v2) => (ulong)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(ulong), typeof(char), new Operation((v1, v2) => (ulong)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(ulong), typeof(decimal), new Operation((v1, v2) => (decimal)(ulong)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(ulong), typeof(double), new Operation((v1, v2) => (ulong)v1 + (double)v2));
			// ulong 18446744073709551615 converts to float, about 1.8446744E+19, before the
			// addition. The explicit cast gives the same value as C#'s implicit conversion.
			addOperation(OperationType.ADD, typeof(ulong), typeof(float), new Operation((v1, v2) => (float)(ulong)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(ulong), typeof(uint), new Operation((v1, v2) => (ulong)v1 + (uint)v2));
			// ulong + ulong stays ulong. With overflow checking off, ulong 18446744073709551615 +
			// ulong 1 wraps to 0.
			addOperation(OperationType.ADD, typeof(ulong), typeof(ulong), new Operation((v1, v2) => (ulong)v1 + (ulong)v2));
			addOperation(OperationType.ADD, typeof(ulong), typeof(ushort), new Operation((v1, v2) => (ulong)v1 + (ushort)v2));

			// ushort promotes to int like byte does. Because ushort is unsigned, it has a ulong
			// row, unlike short, and its uint pair returns uint.
			addOperation(OperationType.ADD, typeof(ushort), typeof(byte), new Operation((v1, v2) => (ushort)v1 + (byte)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(char), new Operation((v1, v2) => (ushort)v1 + (char)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(decimal), new Operation((v1, v2) => (decimal)(ushort)v1 + (decimal)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(double), new Operation((v1, v2) => (ushort)v1 + (double)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(float), new Operation((v1, v2) => (ushort)v1 + (float)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(int), new Operation((v1, v2) => (ushort)v1 + (int)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(long), new Operation((v1, v2) => (ushort)v1 + (long)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(sbyte), new Operation((v1, v2) => (ushort)v1 + (sbyte)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(short), new Operation((v1, v2) => (ushort)v1 + (short)v2));
			addOperation(OperationType.ADD, typeof(ushort), typeof(uint), new Operation((v1, v2) => (ushort)v1 + (uint)v2));
			// ushort widens to ulong without loss: ushort 1 + ulong 2 returns ulong 3.
			addOperation(OperationType.ADD, typeof(ushort), typeof(ulong), new Operation((v1, v2) => (ushort)v1 + (ulong)v2));
			// ushort 65535 + ushort 1 returns int 65536, since both become int before the
			// addition.
			addOperation(OperationType.ADD, typeof(ushort), typeof(ushort), new Operation((v1, v2) => (ushort)v1 + (ushort)v2));

			#endregion add

			#region substract

			// The subtraction rows cover the same 132 operand pairs as addition, so every pair Add
			// accepts, Substract accepts too, with the same promoted result type. byte 3 - byte 5
			// returns int -2 because promotion to int comes before the subtraction.
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(byte), new Operation((v1, v2) => (byte)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(char), new Operation((v1, v2) => (byte)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(decimal), new Operation((v1, v2) => (decimal)(byte)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(double), new Operation((v1, v2) => (byte)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(float), new Operation((v1, v2) => (byte)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(int), new Operation((v1, v2) => (byte)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(long), new Operation((v1, v2) => (byte)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(sbyte), new Operation((v1, v2) => (byte)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(short), new Operation((v1, v2) => (byte)v1 - (short)v2));
			// byte and uint promote to uint, so the result cannot go negative. With overflow
			// checking off, byte 1 - uint 2 returns uint 4294967295; with checking on, it throws
			// OverflowException.
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(uint), new Operation((v1, v2) => (byte)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(ulong), new Operation((v1, v2) => (byte)v1 - (ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(byte), typeof(ushort), new Operation((v1, v2) => (byte)v1 - (ushort)v2));

			// char rows subtract code unit values in int or wider types.
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(byte), new Operation((v1, v2) => (char)v1 - (byte)v2));
			// char 'a' - char 'A' returns int 32, the distance between the two code units.
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(char), new Operation((v1, v2) => (char)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(decimal), new Operation((v1, v2) => (decimal)(char)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(double), new Operation((v1, v2) => (char)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(float), new Operation((v1, v2) => (char)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(int), new Operation((v1, v2) => (char)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(long), new Operation((v1, v2) => (char)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(sbyte), new Operation((v1, v2) => (char)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(short), new Operation((v1, v2) => (char)v1 - (short)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(uint), new Operation((v1, v2) => (char)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(ulong), new Operation((v1, v2) => (char)v1 - (ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(char), typeof(ushort), new Operation((v1, v2) => (char)v1 - (ushort)v2));

			// decimal pairs only with itself and the integer types, as in addition. decimal 1 -
			// uint 3 returns decimal -2 because the uint is converted to decimal before
			// subtracting, so nothing wraps.
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(byte), new Operation((v1, v2) => (decimal)v1 - (decimal)(byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(char), new Operation((v1, v2) => (decimal)v1 - (decimal)(char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(decimal), new Operation((v1, v2) => (decimal)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(int), new Operation((v1, v2) => (decimal)v1 - (decimal)(int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(long), new Operation((v1, v2) => (decimal)v1 - (decimal)(long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(sbyte), new Operation((v1, v2) => (decimal)v1 - (decimal)(sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(short), new Operation((v1, v2) => (decimal)v1 - (decimal)(short)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(uint), new Operation((v1, v2) => (decimal)v1 - (decimal)(uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(ulong), new Operation((v1, v2) => (decimal)v1 - (decimal)(ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(decimal), typeof(ushort), new Operation((v1, v2) => (decimal)v1 - (decimal)(ushort)v2));

			// double minus any partner returns double, and ulong operands are rounded when
			// widened: double 1 - ulong 18446744073709551615 returns about
			// -1.8446744073709552E+19.
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(byte), new Operation((v1, v2) => (double)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(char), new Operation((v1, v2) => (double)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(double), new Operation((v1, v2) => (double)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(float), new Operation((v1, v2) => (double)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(int), new Operation((v1, v2) => (double)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(long), new Operation((v1, v2) => (double)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(sbyte), new Operation((v1, v2) => (double)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(short), new Operation((v1, v2) => (double)v1 - (short)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(uint), new Operation((v1, v2) => (double)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(ulong), new Operation((v1, v2) => (double)v1 - (ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(double), typeof(ushort), new Operation((v1, v2) => (double)v1 - (ushort)v2));

			// float minus double returns double. The other float rows return float, and none of
			// them throws; overflow becomes infinity.
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(byte), new Operation((v1, v2) => (float)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(char), new Operation((v1, v2) => (float)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(double), new Operation((v1, v2) => (float)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(float), new Operation((v1, v2) => (float)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(int), new Operation((v1, v2) => (float)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(long), new Operation((v1, v2) => (float)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(sbyte), new Operation((v1, v2) => (float)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(short), new Operation((v1, v2) => (float)v1 - (short)v2));
			// The explicit float casts on uint and ulong match the implicit conversion used in the
			// add rows. float 1 - uint 3 returns float -2, with no unsigned wrap.
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(uint), new Operation((v1, v2) => (float)v1 - (float)(uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(ulong), new Operation((v1, v2) => (float)v1 - (float)(ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(float), typeof(ushort), new Operation((v1, v2) => (float)v1 - (ushort)v2));

			// The int rows return int against narrower types, long against long or uint, and
			// floating or decimal types against those.
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(byte), new Operation((v1, v2) => (int)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(char), new Operation((v1, v2) => (int)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(decimal), new Operation((v1, v2) => (decimal)(int)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(double), new Operation((v1, v2) => (int)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(float), new Operation((v1, v2) => (int)v1 - (float)v2));
			// With overflow checking off, int -2147483648 - int 1 wraps to 2147483647; with
			// checking on, OverflowException leaves apply.
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(int), new Operation((v1, v2) => (int)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(long), new Operation((v1, v2) => (int)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(sbyte), new Operation((v1, v2) => (int)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(short), new Operation((v1, v2) => (int)v1 - (short)v2));
			// int and uint promote to long, so int 0 - uint 1 returns long -1.
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(uint), new Operation((v1, v2) => (int)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(int), typeof(ushort), new Operation((v1, v2) => (int)v1 - (ushort)v2));

			// long minus any integer partner here returns long. ulong is absent, as in addition.
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(byte), new Operation((v1, v2) => (long)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(char), new Operation((v1, v2) => (long)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(decimal), new Operation((v1, v2) => (decimal)(long)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(double), new Operation((v1, v2) => (long)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(float), new Operation((v1, v2) => (long)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(int), new Operation((v1, v2) => (long)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(long), new Operation((v1, v2) => (long)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(sbyte), new Operation((v1, v2) => (long)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(short), new Operation((v1, v2) => (long)v1 - (short)v2));
			// long 0 - uint 4294967295 returns long -4294967295; the uint is widened to long
			// without change.
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(uint), new Operation((v1, v2) => (long)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(long), typeof(ushort), new Operation((v1, v2) => (long)v1 - (ushort)v2));

			// sbyte promotes to int before subtracting, so the difference keeps its sign even when
			// it leaves sbyte's range.
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(byte), new Operation((v1, v2) => (sbyte)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(char), new Operation((v1, v2) => (sbyte)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(decimal), new Operation((v1, v2) => (decimal)(sbyte)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(double), new Operation((v1, v2) => (sbyte)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(float), new Operation((v1, v2) => (sbyte)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(int), new Operation((v1, v2) => (sbyte)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(long), new Operation((v1, v2) => (sbyte)v1 - (long)v2));
			// sbyte -128 - sbyte 1 returns int -129, not a wrapped 127.
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(sbyte), new Operation((v1, v2) => (sbyte)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(short), new Operation((v1, v2) => (sbyte)v1 - (short)v2));
			// sbyte and uint promote to long: sbyte -1 - uint 1 returns long -2.
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(uint), new Operation((v1, v2) => (sbyte)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(sbyte), typeof(ushort), new Operation((v1, v2) => (sbyte)v1 - (ushort)v2));

			// short rows follow the sbyte rows: int for small partners, long for uint or long.
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(byte), new Operation((v1, v2) => (short)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(char), new Operation((v1, v2) => (short)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(decimal), new Operation((v1, v2) => (decimal)(short)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(double), new Operation((v1, v2) => (short)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(float), new Operation((v1, v2) => (short)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(int), new Operation((v1, v2) => (short)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(long), new Operation((v1, v2) => (short)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(sbyte), new Operation((v1, v2) => (short)v1 - (sbyte)v2));
			// short -32768 - short 1 returns int -32769, computed in int.
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(short), new Operation((v1, v2) => (short)v1 - (short)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(uint), new Operation((v1, v2) => (short)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(short), typeof(ushort), new Operation((v1, v2) => (short)v1 - (ushort)v2));

			// uint - int returns long, so uint 5 - int 7 is long -2. uint - uint stays uint, and
			// with overflow checking off uint 5 - uint 7 wraps to 4294967294.
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(byte), new Operation((v1, v2) => (uint)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(char), new Operation((v1, v2) => (uint)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(decimal), new Operation((v1, v2) => (decimal)(uint)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(double), new Operation((v1, v2) => (uint)v1 - (double)v2));
			// The explicit float cast on the uint gives the value C#'s implicit conversion would
			// give; the result is float.
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(float), new Operation((v1, v2) => (float)(uint)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(int), new Operation((v1, v2) => (uint)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(long), new Operation((v1, v2) => (uint)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(sbyte), new Operation((v1, v2) => (uint)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(short), new Operation((v1, v2) => (uint)v1 - (short)v2));
			// uint 0 - uint 1 wraps to uint 4294967295 with overflow checking off, and throws
			// OverflowException with checking on.
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(uint), new Operation((v1, v2) => (uint)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(ulong), new Operation((v1, v2) => (uint)v1 - (ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(uint), typeof(ushort), new Operation((v1, v2) => (uint)v1 - (ushort)v2));

			// ulong minus any unsigned partner stays ulong. ulong 0 - byte 1 returns
			// 18446744073709551615 with checking off, because the byte is widened to ulong and the
			// result cannot go negative.
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(byte), new Operation((v1, v2) => (ulong)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(char), new Operation((v1, v2) => (ulong)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(decimal), new Operation((v1, v2) => (decimal)(ulong)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(double), new Operation((v1, v2) => (ulong)v1 - (double)v2));
			// The ulong is converted to float before subtracting, so ulong 16777217 - float 0
			// returns float 16777216.
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(float), new Operation((v1, v2) => (float)(ulong)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(uint), new Operation((v1, v2) => (ulong)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(ulong), new Operation((v1, v2) => (ulong)v1 - (ulong)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ulong), typeof(ushort), new Operation((v1, v2) => (ulong)v1 - (ushort)v2));

			// ushort with byte, char, short, sbyte, int or ushort is computed in int, so these
			// pairs do not wrap around as unsigned values.
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(byte), new Operation((v1, v2) => (ushort)v1 - (byte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(char), new Operation((v1, v2) => (ushort)v1 - (char)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(decimal), new Operation((v1, v2) => (decimal)(ushort)v1 - (decimal)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(double), new Operation((v1, v2) => (ushort)v1 - (double)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(float), new Operation((v1, v2) => (ushort)v1 - (float)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(int), new Operation((v1, v2) => (ushort)v1 - (int)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(long), new Operation((v1, v2) => (ushort)v1 - (long)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(sbyte), new Operation((v1, v2) => (ushort)v1 - (sbyte)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(short), new Operation((v1, v2) => (ushort)v1 - (short)v2));
			// This pair promotes to uint, not int, so ushort 0 - uint 1 wraps to uint 4294967295
			// with overflow checking off.
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(uint), new Operation((v1, v2) => (ushort)v1 - (uint)v2));
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(ulong), new Operation((v1, v2) => (ushort)v1 - (ulong)v2));
			// ushort 0 - ushort 1 returns int -1, because both ushorts become int first.
			addOperation(OperationType.SUBSTRACT, typeof(ushort), typeof(ushort), new Operation((v1, v2) => (ushort)v1 - (ushort)v2));

			#endregion substract

			#region divide

			// Integer pairs use integer division, truncating toward zero, and a zero integer
			// divisor throws DivideByZeroException out of apply. byte 7 / byte 2 returns int 3.
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(byte), new Operation((v1, v2) => (byte)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(char), new Operation((v1, v2) => (byte)v1 / (char)v2));
			// Decimal division keeps the fraction: byte 1 / decimal 3 returns decimal
			// 0.3333333333333333333333333333. Dividing by decimal 0 throws DivideByZeroException.
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(decimal), new Operation((v1, v2) => (decimal)(byte)v1 / (decimal)v2));
			// A floating divisor never throws: byte 1 / double 0 returns positive infinity, and
			// byte 0 / double 0 returns NaN.
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(double), new Operation((v1, v2) => (byte)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(float), new Operation((v1, v2) => (byte)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(int), new Operation((v1, v2) => (byte)v1 / (int)v2));
			// A byte is never negative, so casting it through ulong to long leaves its value
			// unchanged. The division is then long by long, with the long result C# gives byte /
			// long: byte 200 / long -3 returns long -66.
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(long), new Operation((v1, v2) => (long)(ulong)(byte)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(sbyte), new Operation((v1, v2) => (byte)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(short), new Operation((v1, v2) => (byte)v1 / (short)v2));
			// byte and uint divide as uint: byte 200 / uint 3 returns uint 66.
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(uint), new Operation((v1, v2) => (byte)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(ulong), new Operation((v1, v2) => (byte)v1 / (ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(byte), typeof(ushort), new Operation((v1, v2) => (byte)v1 / (ushort)v2));

			// char rows divide code unit values: char 'd' / byte 3 returns int 33.
			addOperation(OperationType.DIVIDE, typeof(char), typeof(byte), new Operation((v1, v2) => (char)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(char), new Operation((v1, v2) => (char)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(decimal), new Operation((v1, v2) => (decimal)(char)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(double), new Operation((v1, v2) => (char)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(float), new Operation((v1, v2) => (char)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(int), new Operation((v1, v2) => (char)v1 / (int)v2));
			// As in the byte / long row, the char goes through ulong to long with its value kept,
			// so char 'd' / long -3 returns long -33.
			addOperation(OperationType.DIVIDE, typeof(char), typeof(long), new Operation((v1, v2) => (long)(ulong)(char)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(sbyte), new Operation((v1, v2) => (char)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(short), new Operation((v1, v2) => (char)v1 / (short)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(uint), new Operation((v1, v2) => (char)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(ulong), new Operation((v1, v2) => (char)v1 / (ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(char), typeof(ushort), new Operation((v1, v2) => (char)v1 / (ushort)v2));

			// decimal 10 / int 4 returns decimal 2.5. Results are rounded to decimal's precision
			// of about 28 significant digits, and a quotient too large for decimal throws
			// OverflowException.
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(byte), new Operation((v1, v2) => (decimal)v1 / (decimal)(byte)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(char), new Operation((v1, v2) => (decimal)v1 / (decimal)(char)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(decimal), new Operation((v1, v2) => (decimal)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(int), new Operation((v1, v2) => (decimal)v1 / (decimal)(int)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(long), new Operation((v1, v2) => (decimal)v1 / (decimal)(long)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(sbyte), new Operation((v1, v2) => (decimal)v1 / (decimal)(sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(short), new Operation((v1, v2) => (decimal)v1 / (decimal)(short)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(uint), new Operation((v1, v2) => (decimal)v1 / (decimal)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(ulong), new Operation((v1, v2) => (decimal)v1 / (decimal)(ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(decimal), typeof(ushort), new Operation((v1, v2) => (decimal)v1 / (decimal)(ushort)v2));

			// double 1 / byte 0 returns positive infinity and double -1 / byte 0 negative
			// infinity; neither throws.
			addOperation(OperationType.DIVIDE, typeof(double), typeof(byte), new Operation((v1, v2) => (double)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(char), new Operation((v1, v2) => (double)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(double), new Operation((v1, v2) => (double)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(float), new Operation((v1, v2) => (double)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(int), new Operation((v1, v2) => (double)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(long), new Operation((v1, v2) => (double)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(sbyte), new Operation((v1, v2) => (double)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(short), new Operation((v1, v2) => (double)v1 / (short)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(uint), new Operation((v1, v2) => (double)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(ulong), new Operation((v1, v2) => (double)v1 / (ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(double), typeof(ushort), new Operation((v1, v2) => (double)v1 / (ushort)v2));

			addOperation(OperationType.DIVIDE, typeof(float), typeof(byte), new Operation((v1, v2) => (float)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(char), new Operation((v1, v2) => (float)v1 / (char)v2));
			// float / double is computed in double, so float 1 / double 3 returns about
			// 0.3333333333333333 as a double.
			addOperation(OperationType.DIVIDE, typeof(float), typeof(double), new Operation((v1, v2) => (float)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(float), new Operation((v1, v2) => (float)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(int), new Operation((v1, v2) => (float)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(long), new Operation((v1, v2) => (float)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(sbyte), new Operation((v1, v2) => (float)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(short), new Operation((v1, v2) => (float)v1 / (short)v2));
			// The explicit casts convert uint and ulong to float before dividing, matching the
			// implicit conversion. float 1 / uint 0 returns positive infinity.
			addOperation(OperationType.DIVIDE, typeof(float), typeof(uint), new Operation((v1, v2) => (float)v1 / (float)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(ulong), new Operation((v1, v2) => (float)v1 / (float)(ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(float), typeof(ushort), new Operation((v1, v2) => (float)v1 / (ushort)v2));

			// The quotient is truncated toward zero, not floored: int -7 / byte 2 returns int -3.
			addOperation(OperationType.DIVIDE, typeof(int), typeof(byte), new Operation((v1, v2) => (int)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(char), new Operation((v1, v2) => (int)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(decimal), new Operation((v1, v2) => (decimal)(int)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(double), new Operation((v1, v2) => (int)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(float), new Operation((v1, v2) => (int)v1 / (float)v2));
			// int 7 / int 2 returns int 3, while int 7 / double 2 returns double 3.5. The runtime
			// type of either operand decides whether the fraction survives.
			addOperation(OperationType.DIVIDE, typeof(int), typeof(int), new Operation((v1, v2) => (int)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(long), new Operation((v1, v2) => (int)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(sbyte), new Operation((v1, v2) => (int)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(short), new Operation((v1, v2) => (int)v1 / (short)v2));
			// A uint is never negative, so routing it through ulong to long keeps its value. The
			// division is then signed and long-typed, as C# makes int / uint: int -10 / uint 4
			// returns long -2.
			addOperation(OperationType.DIVIDE, typeof(int), typeof(uint), new Operation((v1, v2) => (int)v1 / (long)(ulong)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(int), typeof(ushort), new Operation((v1, v2) => (int)v1 / (ushort)v2));

			// The byte divisor becomes a long with the same value, so long -9 / byte 2 returns
			// long -4.
			addOperation(OperationType.DIVIDE, typeof(long), typeof(byte), new Operation((v1, v2) => (long)v1 / (long)(ulong)(byte)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(char), new Operation((v1, v2) => (long)v1 / (long)(ulong)(char)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(decimal), new Operation((v1, v2) => (decimal)(long)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(double), new Operation((v1, v2) => (long)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(float), new Operation((v1, v2) => (long)v1 / (float)v2));
			// long -9 / int 2 returns long -4; the int widens to long first.
			addOperation(OperationType.DIVIDE, typeof(long), typeof(int), new Operation((v1, v2) => (long)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(long), new Operation((v1, v2) => (long)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(sbyte), new Operation((v1, v2) => (long)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(short), new Operation((v1, v2) => (long)v1 / (short)v2));
			// long -9 / uint 2 returns long -4; the uint reaches long through ulong without a
			// change of value.
			addOperation(OperationType.DIVIDE, typeof(long), typeof(uint), new Operation((v1, v2) => (long)v1 / (long)(ulong)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(long), typeof(ushort), new Operation((v1, v2) => (long)v1 / (long)(ulong)(ushort)v2));

			// sbyte -9 / byte 2 returns int -4, both operands promoted to int.
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(byte), new Operation((v1, v2) => (sbyte)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(char), new Operation((v1, v2) => (sbyte)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(decimal), new Operation((v1, v2) => (decimal)(sbyte)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(double), new Operation((v1, v2) => (sbyte)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(float), new Operation((v1, v2) => (sbyte)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(int), new Operation((v1, v2) => (sbyte)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(long), new Operation((v1, v2) => (sbyte)v1 / (long)v2));
			// sbyte -128 / sbyte -1 returns int 128, which fits because the division is done in
			// int.
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(sbyte), new Operation((v1, v2) => (sbyte)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(short), new Operation((v1, v2) => (sbyte)v1 / (short)v2));
			// The uint divisor reaches long unchanged, making the division signed: sbyte -9 / uint
			// 2 returns long -4.
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(uint), new Operation((v1, v2) => (sbyte)v1 / (long)(ulong)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(sbyte), typeof(ushort), new Operation((v1, v2) => (sbyte)v1 / (ushort)v2));

			// short rows divide in int against the small types and in long against long and uint.
			addOperation(OperationType.DIVIDE, typeof(short), typeof(byte), new Operation((v1, v2) => (short)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(char), new Operation((v1, v2) => (short)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(decimal), new Operation((v1, v2) => (decimal)(short)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(double), new Operation((v1, v2) => (short)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(float), new Operation((v1, v2) => (short)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(int), new Operation((v1, v2) => (short)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(long), new Operation((v1, v2) => (short)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(sbyte), new Operation((v1, v2) => (short)v1 / (sbyte)v2));
			// short -32768 / short -1 returns int 32768, computed in int.
			addOperation(OperationType.DIVIDE, typeof(short), typeof(short), new Operation((v1, v2) => (short)v1 / (short)v2));
			// short -9 / uint 2 returns long -4, with the uint carried into long without change.
			addOperation(OperationType.DIVIDE, typeof(short), typeof(uint), new Operation((v1, v2) => (short)v1 / (long)(ulong)(uint)v2));
			addOperation(OperationType.DIVIDE, typeof(short), typeof(ushort), new Operation((v1, v2) => (short)v1 / (ushort)v2));

			// uint stays unsigned against unsigned divisors: uint 4294967295 / byte 2 returns uint
			// 2147483647.
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(byte), new Operation((v1, v2) => (uint)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(char), new Operation((v1, v2) => (uint)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(decimal), new Operation((v1, v2) => (decimal)(uint)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(double), new Operation((v1, v2) => (uint)v1 / (double)v2));
			// Both operands become float; uint 1 / float 0 returns positive infinity.
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(float), new Operation((v1, v2) => (float)(uint)v1 / (float)v2));
			// The uint reaches long through ulong with its value kept, and the division is signed,
			// as C# does for uint / int: uint 4000000000 / int -2 returns long -2000000000.
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(int), new Operation((v1, v2) => (long)(ulong)(uint)v1 / (int)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(long), new Operation((v1, v2) => (long)(ulong)(uint)v1 / (long)v2));
			// uint 9 / sbyte -2 returns long -4: the long dividend makes the division signed and
			// truncating.
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(sbyte), new Operation((v1, v2) => (long)(ulong)(uint)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(short), new Operation((v1, v2) => (long)(ulong)(uint)v1 / (short)v2));
			// uint 7 / uint 2 returns uint 3, computed entirely in unsigned 32-bit arithmetic.
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(uint), new Operation((v1, v2) => (uint)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(ulong), new Operation((v1, v2) => (uint)v1 / (ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(uint), typeof(ushort), new Operation((v1, v2) => (uint)v1 / (ushort)v2));

			// ulong divides only by the unsigned types, decimal, double and float. ulong
			// 18446744073709551615 / byte 2 returns ulong 9223372036854775807.
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(byte), new Operation((v1, v2) => (ulong)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(char), new Operation((v1, v2) => (ulong)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(decimal), new Operation((v1, v2) => (decimal)(ulong)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(double), new Operation((v1, v2) => (ulong)v1 / (double)v2));
			// The ulong converts to float before dividing, so very large ulong values are rounded
			// to 24 bits of precision first.
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(float), new Operation((v1, v2) => (float)(ulong)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(uint), new Operation((v1, v2) => (ulong)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(ulong), new Operation((v1, v2) => (ulong)v1 / (ulong)v2));
			addOperation(OperationType.DIVIDE, typeof(ulong), typeof(ushort), new Operation((v1, v2) => (ulong)v1 / (ushort)v2));

			// ushort rows divide in int against the small types and int, in uint against uint and
			// in ulong against ulong.
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(byte), new Operation((v1, v2) => (ushort)v1 / (byte)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(char), new Operation((v1, v2) => (ushort)v1 / (char)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(decimal), new Operation((v1, v2) => (decimal)(ushort)v1 / (decimal)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(double), new Operation((v1, v2) => (ushort)v1 / (double)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(float), new Operation((v1, v2) => (ushort)v1 / (float)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(int), new Operation((v1, v2) => (ushort)v1 / (int)v2));
			// The ushort goes through ulong to long unchanged, so ushort 9 / long -2 returns long
			// -4.
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(long), new Operation((v1, v2) => (long)(ulong)(ushort)v1 / (long)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(sbyte), new Operation((v1, v2) => (ushort)v1 / (sbyte)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(short), new Operation((v1, v2) => (ushort)v1 / (short)v2));
			// ushort and uint divide as uint: ushort 9 / uint 2 returns uint 4.
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(uint), new Operation((v1, v2) => (ushort)v1 / (uint)v2));
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(ulong), new Operation((v1, v2) => (ushort)v1 / (ulong)v2));
			// ushort 65535 / ushort 2 returns int 32767, computed in int.
			addOperation(OperationType.DIVIDE, typeof(ushort), typeof(ushort), new Operation((v1, v2) => (ushort)v1 / (ushort)v2));

			#endregion divide

			#region multiply 

			// byte 16 * byte 16 returns int 256 rather than wrapping to byte 0, because both bytes
			// become int before multiplying.
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(byte), new Operation((v1, v2) => (byte)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(char), new Operation((v1, v2) => (byte)v1 * (char)v2));
			// Both operands become decimal, so byte 3 * decimal 0.5 returns decimal 1.5.
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(decimal), new Operation((v1, v2) => (decimal)(byte)v1 * (decimal)v2));
			// The byte widens to double; byte 2 * double 0.25 returns double 0.5.
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(double), new Operation((v1, v2) => (byte)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(float), new Operation((v1, v2) => (byte)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(int), new Operation((v1, v2) => (byte)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(long), new Operation((v1, v2) => (byte)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(sbyte), new Operation((v1, v2) => (byte)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(short), new Operation((v1, v2) => (byte)v1 * (short)v2));
			// byte and uint multiply as uint. With overflow checking off, byte 2 * uint 3000000000
			// wraps to 1705032704.
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(uint), new Operation((v1, v2) => (byte)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(ulong), new Operation((v1, v2) => (byte)v1 * (ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(byte), typeof(ushort), new Operation((v1, v2) => (byte)v1 * (ushort)v2));

			// char rows multiply code unit values in int or a wider type.
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(byte), new Operation((v1, v2) => (char)v1 * (byte)v2));
			// char 'A' * char 'B' returns int 4290, that is 65 times 66.
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(char), new Operation((v1, v2) => (char)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(decimal), new Operation((v1, v2) => (decimal)(char)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(double), new Operation((v1, v2) => (char)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(float), new Operation((v1, v2) => (char)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(int), new Operation((v1, v2) => (char)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(long), new Operation((v1, v2) => (char)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(sbyte), new Operation((v1, v2) => (char)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(short), new Operation((v1, v2) => (char)v1 * (short)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(uint), new Operation((v1, v2) => (char)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(ulong), new Operation((v1, v2) => (char)v1 * (ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(char), typeof(ushort), new Operation((v1, v2) => (char)v1 * (ushort)v2));

			// decimal 0.5 * int 3 returns decimal 1.5. Decimal products keep the operands' scale,
			// so decimal 1.0 * byte 2 returns 2.0.
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(byte), new Operation((v1, v2) => (decimal)v1 * (decimal)(byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(char), new Operation((v1, v2) => (decimal)v1 * (decimal)(char)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(decimal), new Operation((v1, v2) => (decimal)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(int), new Operation((v1, v2) => (decimal)v1 * (decimal)(int)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(long), new Operation((v1, v2) => (decimal)v1 * (decimal)(long)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(sbyte), new Operation((v1, v2) => (decimal)v1 * (decimal)(sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(short), new Operation((v1, v2) => (decimal)v1 * (decimal)(short)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(uint), new Operation((v1, v2) => (decimal)v1 * (decimal)(uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(ulong), new Operation((v1, v2) => (decimal)v1 * (decimal)(ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(decimal), typeof(ushort), new Operation((v1, v2) => (decimal)v1 * (decimal)(ushort)v2));

			// double times any partner returns double. double 1E308 * byte 10 returns positive
			// infinity without throwing.
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(byte), new Operation((v1, v2) => (double)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(char), new Operation((v1, v2) => (double)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(double), new Operation((v1, v2) => (double)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(float), new Operation((v1, v2) => (double)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(int), new Operation((v1, v2) => (double)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(long), new Operation((v1, v2) => (double)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(sbyte), new Operation((v1, v2) => (double)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(short), new Operation((v1, v2) => (double)v1 * (short)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(uint), new Operation((v1, v2) => (double)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(ulong), new Operation((v1, v2) => (double)v1 * (ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(double), typeof(ushort), new Operation((v1, v2) => (double)v1 * (ushort)v2));

			addOperation(OperationType.MULTIPLY, typeof(float), typeof(byte), new Operation((v1, v2) => (float)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(char), new Operation((v1, v2) => (float)v1 * (char)v2));
			// This pair multiplies in double, so the result is a double even though value1 is a
			// float.
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(double), new Operation((v1, v2) => (float)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(float), new Operation((v1, v2) => (float)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(int), new Operation((v1, v2) => (float)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(long), new Operation((v1, v2) => (float)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(sbyte), new Operation((v1, v2) => (float)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(short), new Operation((v1, v2) => (float)v1 * (short)v2));
			// uint and ulong are converted to float explicitly, the same conversion C# would
			// apply, so the product is float.
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(uint), new Operation((v1, v2) => (float)v1 * (float)(uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(ulong), new Operation((v1, v2) => (float)v1 * (float)(ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(float), typeof(ushort), new Operation((v1, v2) => (float)v1 * (ushort)v2));

			// int rows multiply in int against narrower types, so int 100000 * int-range products
			// beyond 2147483647 wrap when overflow checking is off.
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(byte), new Operation((v1, v2) => (int)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(char), new Operation((v1, v2) => (int)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(decimal), new Operation((v1, v2) => (decimal)(int)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(double), new Operation((v1, v2) => (int)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(float), new Operation((v1, v2) => (int)v1 * (float)v2));
			// With checking off, int 65536 * int 65536 wraps to 0. With checking on,
			// OverflowException leaves apply.
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(int), new Operation((v1, v2) => (int)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(long), new Operation((v1, v2) => (int)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(sbyte), new Operation((v1, v2) => (int)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(short), new Operation((v1, v2) => (int)v1 * (short)v2));
			// int and uint promote to long, so int -2 * uint 3000000000 returns long -6000000000
			// with no wrap.
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(uint), new Operation((v1, v2) => (int)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(int), typeof(ushort), new Operation((v1, v2) => (int)v1 * (ushort)v2));

			// long rows return long against integer partners, so long 3000000000 * int 3 returns
			// long 9000000000.
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(byte), new Operation((v1, v2) => (long)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(char), new Operation((v1, v2) => (long)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(decimal), new Operation((v1, v2) => (decimal)(long)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(double), new Operation((v1, v2) => (long)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(float), new Operation((v1, v2) => (long)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(int), new Operation((v1, v2) => (long)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(long), new Operation((v1, v2) => (long)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(sbyte), new Operation((v1, v2) => (long)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(short), new Operation((v1, v2) => (long)v1 * (short)v2));
			// long 2 * uint 4294967295 returns long 8589934590; the uint widens to long without
			// change.
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(uint), new Operation((v1, v2) => (long)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(long), typeof(ushort), new Operation((v1, v2) => (long)v1 * (ushort)v2));

			// sbyte 100 * byte 2 returns int 200, since both operands become int first.
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(byte), new Operation((v1, v2) => (sbyte)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(char), new Operation((v1, v2) => (sbyte)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(decimal), new Operation((v1, v2) => (decimal)(sbyte)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(double), new Operation((v1, v2) => (sbyte)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(float), new Operation((v1, v2) => (sbyte)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(int), new Operation((v1, v2) => (sbyte)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(long), new Operation((v1, v2) => (sbyte)v1 * (long)v2));
			// sbyte -128 * sbyte -128 returns int 16384, which fits easily in int.
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(sbyte), new Operation((v1, v2) => (sbyte)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(short), new Operation((v1, v2) => (sbyte)v1 * (short)v2));
			// sbyte and uint promote to long: sbyte -1 * uint 4294967295 returns long -4294967295.
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(uint), new Operation((v1, v2) => (sbyte)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(sbyte), typeof(ushort), new Operation((v1, v2) => (sbyte)v1 * (ushort)v2));

			// short 300 * byte 2 returns int 600.
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(byte), new Operation((v1, v2) => (short)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(char), new Operation((v1, v2) => (short)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(decimal), new Operation((v1, v2) => (decimal)(short)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(double), new Operation((v1, v2) => (short)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(float), new Operation((v1, v2) => (short)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(int), new Operation((v1, v2) => (short)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(long), new Operation((v1, v2) => (short)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(sbyte), new Operation((v1, v2) => (short)v1 * (sbyte)v2));
			// short 300 * short 300 returns int 90000, beyond short's range but well inside int's.
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(short), new Operation((v1, v2) => (short)v1 * (short)v2));
			// short and uint promote to long: short -2 * uint 3 returns long -6.
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(uint), new Operation((v1, v2) => (short)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(short), typeof(ushort), new Operation((v1, v2) => (short)v1 * (ushort)v2));

			// uint times byte, char, ushort or uint stays uint. Times a signed type it becomes
			// long, and times ulong it becomes ulong.
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(byte), new Operation((v1, v2) => (uint)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(char), new Operation((v1, v2) => (uint)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(decimal), new Operation((v1, v2) => (decimal)(uint)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(double), new Operation((v1, v2) => (uint)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(float), new Operation((v1, v2) => (float)(uint)v1 * (float)v2));
			// uint 3000000000 * int 2 returns long 6000000000, computed in long so it does not
			// wrap.
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(int), new Operation((v1, v2) => (uint)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(long), new Operation((v1, v2) => (uint)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(sbyte), new Operation((v1, v2) => (uint)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(short), new Operation((v1, v2) => (uint)v1 * (short)v2));
			// uint 65536 * uint 65536 wraps to 0 with overflow checking off, since the product
			// stays uint.
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(uint), new Operation((v1, v2) => (uint)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(ulong), new Operation((v1, v2) => (uint)v1 * (ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(uint), typeof(ushort), new Operation((v1, v2) => (uint)v1 * (ushort)v2));

			// ulong times an unsigned partner stays ulong. ulong 4294967296 * uint 4294967296 is
			// not possible (uint tops out at 4294967295), but ulong 4294967296 * byte 2 returns
			// ulong 8589934592.
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(byte), new Operation((v1, v2) => (ulong)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(char), new Operation((v1, v2) => (ulong)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(decimal), new Operation((v1, v2) => (decimal)(ulong)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(double), new Operation((v1, v2) => (ulong)v1 * (double)v2));
			// The ulong is converted to float before multiplying, so ulong 16777217 * float 1
			// returns float 16777216.
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(float), new Operation((v1, v2) => (float)(ulong)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(uint), new Operation((v1, v2) => (ulong)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(ulong), new Operation((v1, v2) => (ulong)v1 * (ulong)v2));
			addOperation(OperationType.MULTIPLY, typeof(ulong), typeof(ushort), new Operation((v1, v2) => (ulong)v1 * (ushort)v2));

			// ushort rows multiply in int against the small types and int, in uint against uint
			// and in ulong against ulong.
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(byte), new Operation((v1, v2) => (ushort)v1 * (byte)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(char), new Operation((v1, v2) => (ushort)v1 * (char)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(decimal), new Operation((v1, v2) => (decimal)(ushort)v1 * (decimal)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(double), new Operation((v1, v2) => (ushort)v1 * (double)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(float), new Operation((v1, v2) => (ushort)v1 * (float)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(int), new Operation((v1, v2) => (ushort)v1 * (int)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(long), new Operation((v1, v2) => (ushort)v1 * (long)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(sbyte), new Operation((v1, v2) => (ushort)v1 * (sbyte)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(short), new Operation((v1, v2) => (ushort)v1 * (short)v2));
			// ushort and uint multiply as uint: ushort 2 * uint 3 returns uint 6.
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(uint), new Operation((v1, v2) => (ushort)v1 * (uint)v2));
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(ulong), new Operation((v1, v2) => (ushort)v1 * (ulong)v2));
			// ushort 65535 * ushort 65535 is computed in int. With overflow checking off it wraps
			// to -131071, even though both operands are unsigned.
			addOperation(OperationType.MULTIPLY, typeof(ushort), typeof(ushort), new Operation((v1, v2) => (ushort)v1 * (ushort)v2));

			#endregion multiply
		}

		/// <summary>
		/// Prevent the creation of an Instance of the class
		/// </summary>
		private OperationsHelper() {
		}

		/// <summary>
		/// Suma
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static object Add(object value1, object value2) {
			// Operand order only decides which key is looked up. Every supported pair also has its
			// reverse registered, so Add(int 1, long 2) and Add(long 2, int 1) both return long 3.
			return apply(OperationType.ADD, value1, value2);
		}

		/// <summary>
		/// Resta
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static object Substract(object value1, object value2) {
			// The result is value1 minus value2. Swapping the operands changes the sign, and for
			// unsigned pairs such as (uint, uint) a negative difference wraps instead of going
			// below zero.
			return apply(OperationType.SUBSTRACT, value1, value2);
		}

		/// <summary>
		/// Multiplica
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static object Multiply(object value1, object value2) {
			// Products of int-or-narrower pairs are computed in int. Multiply(int 46341, int
			// 46341) wraps to -2147479015 with overflow checking off, while Multiply(long 46341,
			// int 46341) returns long 2147488281.
			return apply(OperationType.MULTIPLY, value1, value2);
		}

		/// <summary>
		/// Divide
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static object Divide(object value1, object value2) {
			// Whether the quotient keeps its fraction depends on both runtime types: Divide(int 1,
			// int 2) returns int 0, Divide(int 1, double 2) returns double 0.5, and Divide(int 1,
			// decimal 2) returns decimal 0.5. A zero integer or decimal divisor throws
			// DivideByZeroException, while a zero float or double divisor gives infinity or NaN.
			return apply(OperationType.DIVIDE, value1, value2);
		}


		#endregion Methods
	}
}
