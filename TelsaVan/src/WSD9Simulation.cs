/*
 * Simulates values for WSD9 variables when a command history entry is processed. ExecuteSimulation
 * walks an item's variables, and ExecuteVariableSimulation runs the pass for each variable's mode
 * (fixed, deviation, incremental, incremental with deviation, or expression), followed by the
 * expression pass when the variable has an expression. For float data types the expression pass
 * runs ParseFormula, which puts TIME, VALUE and ITM references into the formula text as numbers.
 * Calculate then reduces the parentheses, and ProcessOperation applies the operators in
 * OperationOrder precedence. An ITM reference triggers a nested simulation of the referenced
 * variable, and EvaluatingVariables is the shared stack that keeps a variable already under
 * evaluation from being simulated again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TelsaVan
{
   /// <summary>
   /// One instance holds the per-evaluation state (EvaluatingVariables, Items, Error, StartTime),
   /// so every call on the same instance reads and writes the same state.
   /// </summary>
   public class WSD9Simulation
   {
      #region Field or Constant
      const string HKeyItem = "ITM";
      /// <summary>
      /// Checked before the plain ITM prefix is stripped, because ITM is a substring of it;
      /// removing only ITM from an indirect token would leave the '@' in the id.
      /// </summary>
      const string HKeyItemIndirect = "@ITM";
      const string HKeyTime = "TIME";
      const string HkeyValue = "VALUE";
      /// <summary>
      /// ParseFormula splits the formula on these characters to find operand tokens such as ITM3_2,
      /// VALUE or TIME; evaluation precedence comes from OperationOrder instead.
      /// </summary>
      const string HkeyOperators = "/+-*^()";
      /// <summary>
      /// The marker can appear anywhere in the formula; IsAutoIncrement removes it and turns the
      /// result into an increment added to SimulatedValue.
      /// </summary>
      const string HkeyAutoIncrement = "+=";
      /// <summary>
      /// Separates item id from variable id in a reference: ITM3_2 means item 3, variable 2, and
      /// ITM3 means item 3, variable 0.
      /// </summary>
      const string HKeyVariableSeparator ="_";
      /// <summary>
      /// Operator precedence used by ProcessOperation: every occurrence of an earlier entry is
      /// applied across the whole token list before the next entry. The tokenizer also uses this
      /// list as the set of operator characters.
      /// </summary>
      List<string> OperationOrder = new List<string>();
      // The variables whose formulas are being evaluated, outermost first.
      List<WSD9Variable> EvaluatingVariables = new List<WSD9Variable>();
      #endregion

      #region Constructor
      /// <summary>
      /// StartTime captured here is the baseline for each variable's first TIME evaluation.
      /// </summary>
      public WSD9Simulation()
      {
         StartTime = DateTime.Now;
         // The list is rebuilt here in the order ^ / * - +, which is the order ProcessOperation
         // reduces in.
         OperationOrder = new List<string>();
         OperationOrder.Add("^");
         OperationOrder.Add("/");
         OperationOrder.Add("*");
         OperationOrder.Add("-");
         OperationOrder.Add("+");
      } 
      #endregion

      #region Method

      #region Calculation 
      /// <summary>
      /// 在WSD9系統中目前提供三種方式來模擬最後的計算值
      ///  1.固定值： 以固定的數值進行模擬
      ///  2.漲跌幅：給一個漲跌幅的範圍來模擬值在範圍內隨機變化
      ///  3.공식    ：藉由一個公式來模擬變量運算結果的值
      /// 公式目前的定義可分為兩種：
      ///  1.內部變量： 可再區分為固定、以漲跌幅方式產生；目前以VALUE做為發出模擬指令的變量進行運算
      ///  2.外部變量： 可再區分為TIME計會自動得到
      /// 系統目前只提供四則運算與次方運算
      /// </summary>
      public double Calculate(WSD9Variable simulatedVariable, string formula)
      {
         // Cleared at the start; a caught exception is stored here and 0 is returned, so callers
         // must check Error to tell a real 0 from a failure.
         Error = null;
         try
         {
            // Pushed before parsing so that any ITM reference that leads back to this variable,
            // directly or through a chain, uses its current Value instead of recursing; the
            // finally block pops it even when parsing throws.
            EvaluatingVariables.Add(simulatedVariable);
            string expression = ParseFormula(simulatedVariable, formula);
            // Takes the last '(' and the first ')' after it, which is always an innermost pair.
            // The inside is evaluated and the number is spliced back, until no '(' remains. For
            // (2+3)*(4-1): "4-1" gives 3, leaving (2+3)*3, then "2+3" gives 5, leaving 5*3, which
            // gives 15.
            while (expression.LastIndexOf("(") > -1)
            {
               int start = expression.LastIndexOf("(");
               // With no matching ')', IndexOf gives -1 and the Substring length goes negative, so
               // Substring throws; the catch turns that into Error and a result of 0.
               int end = expression.IndexOf(")", start);
               string operation = expression.Substring(start + 1, end - start - 1);
               double temp = ProcessOperation(operation);
               bool mergeMultiply = false;
               // A number written directly before '(' means multiplication: 2(3+1) becomes 2*4,
               // which gives 8. When the preceding character is an operator or another '(',
               // nothing is inserted.
               if (start > 0)
               {
                  string c = expression.Substring(start - 1, 1);
                  if (c != "(" && !OperationOrder.Contains(c))
                  {
                     mergeMultiply = true;
                  }
               }
               // A negative inner result is spliced with its sign, for example 2*(1-4) becomes
               // 2*-3; ProcessOperation then reads that '-' as part of the number, because it
               // follows an operator.
               expression = string.Format("{0}{1}{2}{3}",
                  expression.Substring(0, start),
                  mergeMultiply? "*": "",
                  temp.ToString(),
                  expression.Substring(end + 1));
            }
            return ProcessOperation(expression);
         }
         catch (Exception ex)
         {
            Error = ex;
            return 0;
         }
         finally
         {
            EvaluatingVariables.Remove(simulatedVariable);
         }
      }

      /// <summary>
      /// Tokenizes the parenthesis-free expression into numbers and operators, then reduces them
      /// one precedence level at a time and returns the single remaining value.
      /// </summary>
      double ProcessOperation(string expression)
      {
         ArrayList expressionList = new ArrayList();

         string now = "";
         bool isDigit = false;
         bool isPreviousOperand = false;
         for (int i = 0; i < expression.Length; i++)
         {
            string character = expression.Substring(i, 1);
            // An E marks an exponent, so the sign that follows stays in the number: 1E-5+2 becomes
            // the tokens "1E-5", "+" and "2".
            if(character.ToUpper() == "E")
            {
               isDigit = true;
            }
            // An operator at position 0 is not treated as an operator; it falls to the else branch
            // and becomes the sign of the first number, so -3*2 becomes "-3", "*" and "2".
            if (OperationOrder.IndexOf(character) > -1 && i > 0)
            {
               // isPreviousOperand is true right after an operator was emitted; an operator seen
               // then is a sign and is appended to the current number, so 2*-3 becomes "2", "*"
               // and "-3".
               if (!isDigit && !isPreviousOperand)
               {
                  if (now != "")
                  {
                     expressionList.Add(now);
                  }
                  expressionList.Add(character);
                  now = "";
                  isPreviousOperand = true;
               }
               else
               {
                  now += character;
                  isPreviousOperand = false;
               }
               isDigit = false;
            }
            else
            {
               now += character;
               isPreviousOperand = false;
            }
         }
         // The text after the last operator is always added, even when empty, so an empty
         // expression leaves a single empty token.
         expressionList.Add(now);
         now = "";

         foreach (string c in OperationOrder)
         {
            // Reduces every occurrence of the current operator, leftmost first, before moving on
            // to the next operator in OperationOrder.
            while (expressionList.IndexOf(c) > -1)
            {
               int i = expressionList.IndexOf(c);

               double preNum = 0;
               if (i > 0)
               {
                   preNum = (double)WSD9Utility.lsCDbl(expressionList[i - 1].ToString());
               }
               else
               {
                  preNum = WSD9Utility.lsCDbl(expressionList[i].ToString() + expressionList[i + 1].ToString());
                  i = 2;
               }
               double nextNum = 0;
               // When the right operand is a separate "-" token, that token is dropped and the
               // following number is negated.
               if (expressionList[i + 1].ToString() == "-")
               {
                  expressionList.RemoveAt(i + 1);
                  nextNum = WSD9Utility.lsCDbl(expressionList[i + 1].ToString()) * -1;
               }
               else
               {
                  nextNum = WSD9Utility.lsCDbl(expressionList[i + 1].ToString());
               }
               // The operator's slot receives the result; removing the left operand shifts the
               // result to i-1 and the right operand to i. For example, "2","*","4","+","1" with
               // '*' becomes "8","+","1".
               expressionList[i] = CalculateByOperator(preNum, nextNum, c);
               expressionList.RemoveAt(i - 1);
               expressionList.RemoveAt(i);
            }
         }
         // Exactly one token is left after all reductions; with no operators at all this is just
         // the number conversion of the input.
         return WSD9Utility.lsCDbl(expressionList[0].ToString());
      }

      /// <summary>
      /// Division by zero returns 0 rather than infinity or NaN, and an operator outside the five
      /// known ones also yields 0.
      /// </summary>
      double CalculateByOperator(double number1, double number2, string op)
      {
         if (op == "/")
         {
            if (number2 != 0)
            {
                return (double)number1 / number2;
            }
            return 0;
         }
         if (op == "*")
         {
             return (double)number1 * number2;
         }
         if (op == "^")
         {
             return (double)Math.Pow(number1, number2);
         }
         if (op == "-")
         {
             return (double)number1 - number2;
         }
         if (op == "+")
         {
            return (double)number1 + number2;
         }
         return 0;
      }

      /// <summary>
      /// 取得預存由公式中關建之變量值
      /// </summary>
      public string ParseFormula(WSD9Variable simulatedVariable, string formula)
      {
         // A null or empty formula is returned unchanged; Calculate then fails in ProcessOperation
         // or LastIndexOf and reports through Error.
         if (string.IsNullOrEmpty(formula))
         {
            return formula;
         }

         // Empty entries are removed so adjacent operators or parentheses don't produce blank
         // tokens; each remaining token is a literal number or a keyword reference.
         string[] parseArray = formula.Split(HkeyOperators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         foreach (string s in parseArray)
         {
            string stringTemp = s;
            // TIME becomes the number of seconds since this variable's previous TIME evaluation.
            // ElapsedTime restarts that interval on every call.
            if (s.ToUpper().Contains(HKeyTime))
            {
               // For a token that is exactly TIME, every TIME in the formula becomes the elapsed
               // seconds for this variable.
               stringTemp = s.Replace(HKeyTime, ElapsedTime(simulatedVariable).ToString());
               formula = formula.Replace(HKeyTime, stringTemp);
            }
            // VALUE becomes the variable's current Value. In expression mode that is the previous
            // result, so VALUE+1 counts up by one on each evaluation.
            if (s.ToUpper().Contains(HkeyValue))
            {
               stringTemp = s.Replace(HkeyValue, simulatedVariable.Value.ToString());
               formula = formula.Replace(HkeyValue, stringTemp);
            }
            // Tested on stringTemp rather than s, so the check sees the token after any TIME or
            // VALUE replacement.
            if (stringTemp.ToUpper().Contains(HKeyItem))
            {
               int itemID = -1;
               int itemVariableID = -1;
               bool isIndirectItemReference = stringTemp.ToUpper().Contains(HKeyItemIndirect);
               string indexID = string.Empty;

               if (isIndirectItemReference)
               {
                  indexID = stringTemp.Replace(HKeyItemIndirect, string.Empty);
               }
               else
               {
                  indexID = stringTemp.Replace(HKeyItem, string.Empty);
               }

               // The separator form gives item and variable ids: "3_2" gives item 3 and variable
               // 2. With nothing after the separator, as in "3_", the variable id stays -1, and
               // GetVariable(0) is used further on.
               if (indexID.Contains(HKeyVariableSeparator))
               {
                  int separatorPos = indexID.IndexOf(HKeyVariableSeparator);
                  if (separatorPos >= 0 && separatorPos < indexID.Length)
                  {
                     string itemIndex = indexID.Substring(0, separatorPos);
                     itemID = -1;
                     // int.TryParse writes 0 on failure, so a non-numeric id resolves to item 0
                     // rather than skipping the reference.
                     int.TryParse(itemIndex, out itemID);
                     itemVariableID = -1;
                     if (separatorPos + 1 < indexID.Length)
                     {
                        int.TryParse(indexID.Substring(separatorPos + 1), out itemVariableID);
                     }
                  }
               }
               else
               {
                  int.TryParse(indexID, out itemID);
                  itemVariableID = 0;
               }

               WSD9Item item = null;
               WSD9Variable itemVariable = null;
               if (itemID > -1)
               {
                  // Items must already be set (SimulateExpression sets it before calling
                  // Calculate); a missing item leaves itemVariable null, and the token is left in
                  // the formula.
                  item = Items.GetItem(itemID);

                  if (item != null)
                  {
                     if (itemVariableID > -1)
                     {
                        itemVariable = item.Variables.GetVariable(itemVariableID);
                     }
                     else
                     {
                        itemVariable = item.Variables.GetVariable(0);
                     }
                  }

                  // Nested simulations get a fresh entry with empty CmdData, so they don't see the
                  // outer command's data.
                  WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();
                  entry.CmdData = string.Empty;

                  if (isIndirectItemReference && itemVariable != null)
                  {
                     // For an indirect reference, the pointer variable is simulated first, so the
                     // id read from its Value is current, unless its formula is being evaluated.
                     if (!EvaluatingVariables.Contains(itemVariable))
                        ExecuteVariableSimulation(itemVariable, entry);

                     // The pointer variable's Value is read as an item id, and that item's first
                     // variable is used. If the item is not found, itemVariable stays the pointer
                     // variable, and its own value is substituted.
                     itemID = WSD9Utility.lsCInt(itemVariable.Value.ToString());
                     item = Items.GetItem(itemID);
                     if (item != null)
                     {
                        itemVariable = item.Variables[0];
                     }
                  }

                  if (itemVariable != null)
                  {
                     // The referenced variable is simulated before its value is put into the
                     // formula. This can recurse into that variable's own expression. A variable
                     // whose formula is being evaluated, such as the one referencing itself, is not
                     // simulated again: its current Value is used, as for VALUE.
                     if (!EvaluatingVariables.Contains(itemVariable))
                        ExecuteVariableSimulation(itemVariable, entry);
                     // Replaces whole-token occurrences only: no word character or '@' may precede
                     // and no word character may follow. As a result ITM1 does not match inside
                     // ITM12 or @ITM1, and each item reference is substituted independently.
                     formula = Regex.Replace(formula, @"(?<![\w@])" + Regex.Escape(stringTemp) + @"(?!\w)", itemVariable.Value.ToString());
                  }
               }
            }
         }

         return formula;
      }

      /// <summary>
      /// Reports whether the formula holds the auto-increment marker and, when it does, removes
      /// every occurrence through the ref parameter so Calculate sees plain arithmetic; for
      /// example, +=0.5 becomes 0.5.
      /// </summary>
      public bool IsAutoIncrement(ref string formula)
      {
         bool isAuto = formula.Contains(HkeyAutoIncrement);

         if (isAuto)
         {
            formula = formula.Replace(HkeyAutoIncrement, string.Empty);
         }
         return isAuto;
      }

      /// <summary>
      /// Returns a magnitude in [0, deviationMax) with a random sign, so the result lies strictly
      /// between -deviationMax and deviationMax.
      /// </summary>
      public float GetRandomValue(float deviationMax)
      {
         Random i = new Random();
         double result = 0;
         bool bPositive = (i.Next(0, 2) == 1);
         double dblseed = i.NextDouble();
         result = deviationMax * dblseed;
         if (!bPositive)
         {
            result = -result;
         }
         return (float)result;
      }

      /// <summary>
      /// Next's upper bound is exclusive, so adding 1 makes the range 0..deviationMax inclusive;
      /// the bound passes through int first.
      /// </summary>
      public ulong GetRandomValue(ulong deviationMax)
      {
         Random i = new Random();
         return (ulong)i.Next(0, (int)deviationMax + 1);
      }

      /// <summary>
      /// Inclusive range 0..deviationMax, with the drawn value narrowed to UInt16 before being
      /// returned as uint.
      /// </summary>
      public uint GetRandomValue(uint deviationMax)
      {
         Random i = new Random();
         return (UInt16)i.Next(0, (int)deviationMax + 1);
      }

      public byte GetRandomValue(byte deviationMax)
      {
         Random i = new Random();
         if (deviationMax > 0xff)
         {
            deviationMax = 0xFF;
         }
         // deviationMax + 1 is computed as int, so a maximum of 255 gives the range 0..255 without
         // overflowing.
         return (byte)i.Next(0, deviationMax + 1);
      }

      /// <summary>
      /// Returns false for a null item or entry. Otherwise each variable's result is combined with
      /// the non-short-circuit '&amp;', so every variable is simulated even after one fails, and
      /// the return is true only if all succeeded.
      /// </summary>
      public bool ExecuteSimulation(WSD9Item item, WSD9ComHistoryEntry entry)
      {
         if (item == null || entry == null)
         {
            return false;
         }

         bool ret = true;
         foreach (WSD9Variable simulatedVariable in item.Variables)
         {
            // When an item has several variables, the one with VarID 0 is skipped; a single
            // variable is simulated whatever its VarID.
            if (item.Variables.Count > 1)
            {
               if (simulatedVariable.VarID > 0)
               {
                  ret = ret & ExecuteVariableSimulation(simulatedVariable, entry);
               }
            }
            else
            {
               ret = ret & ExecuteVariableSimulation(simulatedVariable, entry);
            }
         }

         return ret;
      }

      /// <summary>
      /// Command letter W selects write mode, in which the entry's CmdData is decoded into
      /// SimulatedValue; D returns true without touching the variable; any other letter selects
      /// read mode, in which the stored SimulatedValue is used.
      /// </summary>
      public bool ExecuteVariableSimulation(WSD9Variable variable, WSD9ComHistoryEntry entry)
      {
         bool result = false;
         SimulationExecuteModeEnum executeMode = SimulationExecuteModeEnum.ItemRead;
         if (entry.CmdLetter == 'W')
         {
            executeMode = SimulationExecuteModeEnum.ItemWrite;
         }
         else if (entry.CmdLetter == 'D')
         {
            return true;
         }
         // In write mode each pass decodes this same data again, so a mode pass followed by the
         // expression pass both start from the written value.
         string newValue = entry.CmdData;
         switch (variable.SimulationMode)
         {
            // Off leaves Value unchanged and reports failure.
            case SimulationModeEnum.Off:
               result = false;
               break;
            // Each mode's own pass runs first, then the expression pass when an expression is
            // configured. The flag returned is the last pass's result.
            case SimulationModeEnum.Fixed:
               result = SimulateFixedMode(variable, executeMode, newValue);
               if (!string.IsNullOrEmpty(variable.Expression))
                  result = SimulateExpression(variable, executeMode, newValue);
               break;
            case SimulationModeEnum.Deviation:
               result = SimulateDeviationMode(variable, executeMode, newValue);
               if (!string.IsNullOrEmpty(variable.Expression))
                  result = SimulateExpression(variable, executeMode, newValue);
               break;
            case SimulationModeEnum.Incremental:
               result = SimulateIncrementalMode(variable, executeMode, newValue);
               if (!string.IsNullOrEmpty(variable.Expression))
                  result = SimulateExpression(variable, executeMode, newValue);
               break;
            case SimulationModeEnum.IncrementalDeviation:
               result = SimulateIncrementalDeviationMode(variable, executeMode, newValue);
               if (!string.IsNullOrEmpty(variable.Expression))
                  result = SimulateExpression(variable, executeMode, newValue);
               break;
            case SimulationModeEnum.Expression:
               result = SimulateExpression(variable, executeMode, newValue);
               break;
         }

         return result;
      }

      public bool SimulateExpression(WSD9Variable variable, SimulationExecuteModeEnum executeMode,
         string cmdData)
      {
         // Returns false without changing the variable when no expression is configured.
         bool ret = false;
         if (string.IsNullOrEmpty(variable.Expression))
         {
            return ret;
         }

         try
         {
            // The data type is found four Parent levels up; a missing link or a null data type
            // throws, and the catch turns it into false.
            WSD9DataType dataType = variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType);
            switch (dataType.TypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     // For the non-float types the expression is not evaluated: write mode decodes
                     // the command data, and Value takes the unboxed SimulatedValue, as in fixed
                     // mode.
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // Unboxing requires SimulatedValue to hold exactly the matching boxed type; a
                     // null, for example after a failed decode, or another type throws, and the
                     // method returns false.
                     variable.Value = (byte)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "uint":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (UInt16)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "ulong":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (ulong)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "float":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     string formula = variable.Expression;
                     // Items is set from the variable's ancestry before evaluation so ParseFormula
                     // can resolve ITM references against that collection.
                     Items = variable.Parent.Parent.Parent;

                     bool auto = IsAutoIncrement(ref formula);
                     if (auto)
                     {
                        // Auto-increment accumulates: with SimulatedValue 10 and formula +=0.5,
                        // SimulatedValue and Value both become 10.5, then 11 on the next call.
                        variable.SimulatedValue = (float)variable.SimulatedValue + (float)Calculate(variable, formula);
                        variable.Value = variable.SimulatedValue;
                     }
                     else
                     {
                        // Calculate catches its own exceptions, so a bad formula sets Value to 0
                        // and still returns true; the cause is in Error.
                        variable.Value = Calculate(variable, formula);
                     }
                     ret = true;
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = variable.SimulatedValue.ToString();
                     ret = true;
                     break;
                  }
               default:
                  ret = false;
                  break;
            }
         }
         catch
         {
            ret = false;
         }
         return ret;
      }

      /// <summary>
      /// Sets Value from SimulatedValue unchanged, after decoding the command data in write mode;
      /// SimulatedValue is not altered in read mode.
      /// </summary>
      public bool SimulateFixedMode(WSD9Variable variable, SimulationExecuteModeEnum executeMode,
         string cmdData)
      {
         bool ret = false;
         try
         {
            WSD9DataType dataType = variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType);
            switch (dataType.TypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (byte)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "uint":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (UInt16)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "ulong":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (ulong)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "float":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // As in every case here, the cast unboxes SimulatedValue and throws for a
                     // null or mismatched boxed type, which the catch turns into false.
                     variable.Value = (float)variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = variable.SimulatedValue.ToString();
                     ret = true;
                     break;
                  }
               default:
                  ret = false;
                  break;
            }
         }
         catch
         {
            ret = false;
         }

         return ret;
      }

      /// <summary>
      /// Adds random noise to Value but never changes SimulatedValue in read mode, so repeated
      /// reads scatter around a stable base instead of drifting.
      /// </summary>
      public bool SimulateDeviationMode(WSD9Variable variable, SimulationExecuteModeEnum executeMode,
         string cmdData)
      {
         bool ret = false;
         try
         {
            WSD9DataType dataType;
            dataType = variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType);
            switch (dataType.TypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // The byte sum is narrowed back to byte; in an unchecked context it wraps, so
                     // base 250 with a maximum of 10 gives 250..255 or 0..4.
                     variable.Value = (byte)((byte)variable.SimulatedValue + (byte)GetRandomValue((byte)variable.SimulationDeviationMax));
                     ret = true;
                     break;
                  }
               case "uint":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (UInt16)((UInt16)variable.SimulatedValue + GetRandomValue((UInt16)variable.SimulationDeviationMax));
                     ret = true;
                     break;
                  }
               case "ulong":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = (ulong)variable.SimulatedValue + GetRandomValue((ulong)variable.SimulationDeviationMax);
                     ret = true;
                     break;
                  }
               case "float":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // For floats the noise is symmetric: base 20 with a maximum of 2 gives a
                     // Value strictly between 18 and 22.
                     variable.Value = (float)variable.SimulatedValue + GetRandomValue((float)variable.SimulationDeviationMax);
                     ret = true;
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.Value = variable.SimulatedValue.ToString();
                     ret = true;
                     break;
                  }
               default:
                  ret = false;
                  break;
            }
         }
         catch
         {
            ret = false;
         }

         return ret;
      }

      /// <summary>
      /// Adds SimulationIncrement to SimulatedValue on every call and copies the result to Value,
      /// so the value drifts by a fixed step per simulation: float 1.5 with increment 0.5 gives
      /// 2.0, then 2.5.
      /// </summary>
      public bool SimulateIncrementalMode(WSD9Variable variable, SimulationExecuteModeEnum executeMode,
         string cmdData)
      {
         bool ret = false;
         try
         {
            WSD9DataType dataType;
            dataType = variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType);
            switch (dataType.TypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue = (byte)((byte)variable.SimulatedValue + (byte)variable.SimulationIncrement);
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "uint":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue = (UInt16)((UInt16)variable.SimulatedValue + (UInt16)variable.SimulationIncrement);
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "ulong":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue = (ulong)((ulong)variable.SimulatedValue + (ulong)variable.SimulationIncrement);
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "float":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue = (float)variable.SimulatedValue + (float)variable.SimulationIncrement;
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // Strings have no increment; the value is only normalized to its string form.
                     variable.SimulatedValue = variable.SimulatedValue.ToString();
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               default:
                  ret = false;
                  break;
            }
         }
         catch
         {
            ret = false;
         }
         return ret;
      }

      /// <summary>
      /// Like incremental mode, but each step also adds a random amount, so SimulatedValue
      /// accumulates and never decreases for the numeric types.
      /// </summary>
      public bool SimulateIncrementalDeviationMode(WSD9Variable variable,
         SimulationExecuteModeEnum executeMode, string cmdData)
      {
         bool ret = false;
         try
         {
            WSD9DataType dataType;
            dataType = variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType);
            switch (dataType.TypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue =
                        (byte)((byte)variable.SimulatedValue + (byte)variable.SimulationIncrement +
                           (byte)GetRandomValue((byte)variable.SimulationDeviationMax));
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "uint":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue =
                        (UInt16)((UInt16)variable.SimulatedValue + (UInt16)variable.SimulationIncrement +
                           Math.Abs(GetRandomValue((UInt16)variable.SimulationDeviationMax)));
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "ulong":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue =
                        (ulong)((ulong)variable.SimulatedValue + (ulong)variable.SimulationIncrement +
                           Math.Abs(GetRandomValue((long)(ulong)variable.SimulationDeviationMax)));
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "float":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     // Math.Abs removes the random sign, so base 10 with increment 1 and maximum
                     // 0.5 gives a value from 11 up to 11.5.
                     variable.SimulatedValue =
                        (float)variable.SimulatedValue + (float)variable.SimulationIncrement +
                           Math.Abs(GetRandomValue((float)variable.SimulationDeviationMax));
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     if (executeMode == SimulationExecuteModeEnum.ItemWrite)
                     {
                        variable.SimulatedValue = SimulateDecodeValue(dataType.TypeName, cmdData);
                     }
                     variable.SimulatedValue = variable.SimulatedValue.ToString();
                     variable.Value = variable.SimulatedValue;
                     ret = true;
                     break;
                  }
               default:
                  ret = false;
                  break;
            }
         }
         catch
         {
            ret = false;
         }
         return ret;
      }

      /// <summary>
      /// Converts command data into a boxed value of the named type. Integer types are parsed as
      /// hexadecimal, so "1A" gives 26. Null or empty input, an unknown type, or a parse or
      /// overflow failure such as "1FF" for a byte returns null.
      /// </summary>
      public object SimulateDecodeValue(string dataTypeName, string newValue)
      {
         object ret = null;
         if (string.IsNullOrEmpty(dataTypeName) || string.IsNullOrEmpty(newValue))
         {
            return ret;
         }
         try
         {
            switch (dataTypeName.ToLower().Trim())
            {
               case "byte":
                  {
                     ret = Convert.ToByte(newValue, 16);
                     break;
                  }
               case "uint":
                  {
                     ret = Convert.ToUInt16(newValue, 16);
                     break;
                  }
               case "ulong":
                  {
                     // For ulong the hex text is parsed into a 32-bit unsigned value.
                     ret = Convert.ToUInt32(newValue, 16);
                     break;
                  }
               case "float":
                  {
                     WSD9FloatConverter converter = new WSD9FloatConverter();
                     float floatValue = 0;
                     // When the float conversion fails, ret stays null.
                     if(converter.TryToFloat(newValue, out floatValue))
                     {
                        ret = floatValue;
                     }
                     break;
                  }
               case "string":
               case "errhist":
                  {
                     // String data is only trimmed; no decoding is applied.
                     ret = newValue.Trim();
                     break;
                  }
               default:
                  ret = null;
                  break;
            }
         }
         catch
         {
            ret = null;
         }

         return ret;
      }
      #endregion

      #region Property
      /// <summary>
      /// Changing StartTime only affects variables whose own StartTime is still unset.
      /// </summary>
      public DateTime StartTime { get; set; }
      /// <summary>
      /// Returns the seconds since this variable's previous call and restarts its interval. A
      /// variable that was never timed is measured from the simulation's StartTime; a null variable
      /// gives 0. For example, three seconds after construction the first call returns about 3, and
      /// a call two seconds later returns about 2.
      /// </summary>
      public double ElapsedTime(WSD9Variable variable)
      {
         if (variable == null)
         {
            return 0d;
         }
         if (variable.StartTime == DateTime.MinValue)
         {
            variable.StartTime = StartTime;
         }
         DateTime now = DateTime.Now;
         TimeSpan elapsed = now.Subtract(variable.StartTime);
         variable.StartTime = now;
         return elapsed.TotalSeconds;
      }

      /// <summary>
      /// The collection against which ITM ids are looked up.
      /// </summary>
      public WSD9Items Items { get; set; }
      /// <summary>
      /// The exception caught by the most recent Calculate, or null after a call that caught none.
      /// </summary>
      public Exception Error { get; set; }
      #endregion

      #endregion

      #region Nested Type
      /// <summary>
      /// Selects which pass ExecuteVariableSimulation runs; Off leaves Value untouched and reports
      /// failure.
      /// </summary>
      public enum SimulationModeEnum
      {
         Off,
         Fixed,
         Deviation,
         Incremental,
         IncrementalDeviation,
         Expression,
      }

      /// <summary>
      /// ExecuteVariableSimulation only produces ItemRead or ItemWrite, and the simulate methods
      /// only test for ItemWrite, so any other value is handled as a read.
      /// </summary>
      public enum SimulationExecuteModeEnum
      {
         ItemRead,
         ItemWrite,
         ItemDisplay,
      }
      #endregion
   }
}
