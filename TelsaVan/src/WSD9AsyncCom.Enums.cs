/*
 * Serial-link option values, where AsyncComSerialPortError uses bit-flag numbers and the others
 * are persisted as integers.
 */
using System.IO.Ports;


namespace TelsaVan
{
    public enum AsyncComSerialPortError { None = 0, RXOver = 1, Overrun = 2, RXParity = 4, Frame = 8, TXFull = 256 }
    public enum CommandTypeEnum { UnkownCommand = 0, ReadCommand = 1, WriteCommand = 2 }
    public enum ComEndianness { LittleEndian, BigEndian }
    public enum ComParity { None, Odd, Even }
}
