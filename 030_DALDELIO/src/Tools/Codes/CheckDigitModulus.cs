using System;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Modulus check-digit</h1>
    /// <para>
    /// This is a generic version of the Modulus Checks. It makes no difference
    /// where the check-digit is positined, only that it is and that the code
    /// points to this object and can obtain the specs.<br/>
    /// This release is fully implemented for EAN-13 barcodes and all its
    /// subsidiaries like ISBN-10 numbers, UPC-A, UPC-E and ISSN.
    /// </para>
    /// <para>
    /// The descriptive part cannot be overloaded by subsidiaries. Instead they 
    /// need to use the setRules() function.
    /// </para>
    /// <para><a href="http://www.gs1.org/docs/barcodes/GS1_General_Specifications.pdf">
    /// GS1 General Specifications</a></para>
    /// </summary>
    public class CheckDigitModulus : CheckDigitZero
    {
        private ModulusType modulusType;
        private int[] weights;
        private char[] carries;
        private int divisorAdjust;

        protected CheckDigitType m_type = CheckDigitType.Modulus;
        protected string m_name = CheckDigitType.Modulus.ToString();

        /// <summary>
        /// The corresponding type.
        /// </summary>
        public override CheckDigitType Type { get { return m_type; } } 
        
        /// <summary>
        /// The name of this type.
        /// </summary>
        public override string Name  { get { return m_name; } }


        /// <summary>
        /// Constructor that lets you specify the algorithm of the
        /// check-digit.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        public CheckDigitModulus(ModulusType modulusType, int divisorAdjust, string weights) : 
            this(CheckDigitType.Unknown, modulusType, divisorAdjust, weights, null)
        {
        }

        /// <summary>
        /// Constructor that lets you specify the algorithm of the
        /// check-digit.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        /// <param name="carries">Carry string for carry digit - alg 9, uses 5 and 10</param>
        public CheckDigitModulus(ModulusType modulusType, int divisorAdjust, string weights, string carries) : 
            this(CheckDigitType.Unknown, modulusType, divisorAdjust, weights, carries)
        {
        }

        /// <summary>
        /// Constructor that lets you specify the algorithm of the
        /// check-digit. This constructor lets you set the type
        /// pointer.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="type">The check-digit type</param>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        /// <param name="carries">Carry string for carry digit - alg 9, uses 5 and 10</param>
        public CheckDigitModulus(CheckDigitType type, ModulusType modulusType, int divisorAdjust, string weights, string carries)
        {
            setRules(type, modulusType, divisorAdjust, weights, carries);
        }

        /// <summary>
        /// Compute the check-digit for a given data string.
        /// </summary>
        /// <exception cref="BadDataException"/>
        public override int Compute(string data)
        {
            int[] buf = GetNumbers(data);

            // Wrong input-data?
            if(buf == null)
                throw new BadDataException("Invalid data string: " + data);

            // Check that there is enough weights in the string
            int posWeights = weights.Length - 1;
            
            // posWeights is Length - 1, so there must be at least one more weight than there are
            // digits. The extra weight is kept for the final step.
            if(posWeights < buf.Length)
                throw new BadDataException("Data string does not match weights length: " + data);

            // Check that there is ennough carries in the string
            int posCarries = carries.Length - 1;

            if(posCarries < buf.Length)
                throw new BadDataException("Data string does not match carries length: " + data);

            // Let's go through the numbers
            int result = 0;
            for(int cnt = 0; cnt < buf.Length; cnt++)
            {
                // Weights are matched from the left, so data must line up with the start of the
                // weight string.
                result += Calculate(buf[cnt], weights[cnt], carries[cnt]);
                // These counters are not used to index the loop. They move on past the array end,
                // so the AlternateProductAdd branch reads the last elements directly.
                posWeights++;
                posCarries++;
            }

            // Based on algorithm
            switch(modulusType)
            {
                case ModulusType.AlternateProductAdd:
                    result = result % divisorAdjust;
                    result = Calculate(result, weights[weights.Length - 1], carries[carries.Length - 1]);
                    break;

                default:
                    // For a remainder of 0 this gives divisorAdjust itself, and the final % turns
                    // it back into 0.
                    result = divisorAdjust - (result % divisorAdjust);
                    break;
            }

            // Return it
            return result % divisorAdjust;
        }

        /// <summary>
        /// Constructor for subsidiaries that need a default do nothing
        /// constructor.
        /// </summary>
        protected CheckDigitModulus()
        {
        }

        /// <summary>
        /// Sets the rules for the check-digit. This only covers one variation.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        protected void setRules(ModulusType modulusType, int divisorAdjust, string weights)
        {
            setRules(CheckDigitType.Unknown, modulusType, divisorAdjust, weights, null);
        }

        /// <summary>
        /// Sets the rules for the check-digit. This only covers one variation.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="type">The check-digit type</param>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        protected void setRules(CheckDigitType type, ModulusType modulusType, int divisorAdjust, string weights)
        {
            setRules(type, modulusType, divisorAdjust, weights, null);
        }

        /// <summary>
        /// Sets the rules for the check-digit. This only covers one variation.
        /// </summary>
        /// <see cref="GS1">GS1 General Specifications</a></see>
        /// <param name="type">The check-digit type</param>
        /// <param name="modulusType">Definite type for the implementation</param>
        /// <param name="divisorAdjust">Divisor in modulus calculation</param>
        /// <param name="weights">Weight string of scale factor</param>
        /// <param name="carries">Carry string for carry digit - alg 9, uses 5 and 10</param>
        protected void setRules(CheckDigitType type, ModulusType modulusType, int divisorAdjust, string weights, string carries)
        {
            this.m_type = type;
            this.m_name = type.ToString();
            this.modulusType = modulusType;
            this.divisorAdjust = divisorAdjust;

            // Look for error conditions
            if((this.weights = GetNumbers(weights)) == null)
            {
                throw new CheckDigitException("Invalid weight string: " + weights);
            }
            
            // Build the carry string
            if(carries != null)
            {
                this.carries = carries.ToCharArray();
            }
            else
            {
                // Make dummyish one
                this.carries = new char[this.weights.Length];
                // The loop writes only element 0. The other elements keep the default '\0', which
                // Calculate handles the same as no carry.
                for(int cnt = 0; cnt < this.carries.Length; cnt++)
                    this.carries[0] = '0';
            }
        }

        /// <summary>
        /// This function calculates the real check-value based upon the
        /// input parameters, which is the weighted digit, the weight
        /// indicator itself and a carry indicator for when it's needed.
        /// </summary>
        private int Calculate(int digit, int weight, char carry)
        {
            // Do I need to calculate a carry
            digit *= weight;

            // Add it together
            int result = digit;

            // Carry digits?
            if(result >= 10)
            {
                switch(modulusType)
                {
                    case ModulusType.ProductDigitAdd:
                        // ProductDigitAdd replaces a product of two or more digits by the sum of
                        // its digits: 7 × 2 = 14 gives 1 + 4 = 5.
                        result = digit % 10;
                        result = result + digit / 10;
                        break;
                }
            }

            // Add carry
            switch(carry)
            {
                // '-' and '+' take away or add the tens part of the weighted product. Any other
                // character leaves it unchanged.
                case '-': result = result - (digit / 10); break;
                case '+': result = result + (digit / 10); break;
            }

            return result;
        }
    }
}
