#!/usr/bin/env python3
"""Stand-in for the keyboard encoder, which we do not have: not its firmware, only the part of
its serial protocol that the configuration program's jobs use, played over a pseudo-terminal.

Usage: encoder.py [PORT] [--state 13A201]
PORT (default /dev/ttyUSB0) is made a link to the pseudo-terminal. --state gives the starting
settings in the format of the encoder's reply: interface digit (0 serial, 1 I2C, 2 SPI), I2C
address in two uppercase hex digits, SPI mode digit, bit-order digit, pull-up digit.

Frames: '/', command letter, length of the whole frame, payload, 0, checksum (the byte sum of all
earlier bytes). 'I' of length 5 asks for the settings; 'I' of length 10 sets them (interface
digit, raw address byte, mode, bit-order and pull-up digits); 'K' sets the output of the key
with the HID code that follows it. A set is answered ACK; anything wrong is answered NAK.
"""
import argparse, os, pty, select, signal, sys, tty


def valid(iface, addr, mode, order, pullups):
    return (iface in "012" and 0x08 <= addr <= 0x77 and mode in "012"
            and order in "01" and pullups in "01")


def parse_state(text):
    try:
        state = (text[0], int(text[1:3], 16), text[3], text[4], text[5])
        if len(text) == 6 and valid(*state):
            return state
    except (IndexError, ValueError):
        pass
    raise argparse.ArgumentTypeError("not a settings reply such as 13A201: " + text)


def answer(frame, state, keys):
    """Returns the reply to one frame and the settings after it."""
    n = len(frame)
    if n < 5 or frame[0] != ord("/") or frame[2] != n or frame[-2] != 0 or frame[-1] != sum(frame[:-1]) & 0xFF:
        return b"NAK", state
    cmd = chr(frame[1])
    if cmd == "I" and n == 5:
        iface, addr, mode, order, pullups = state
        return ("%s%02X%s%s%s" % (iface, addr, mode, order, pullups)).encode(), state
    if cmd == "I" and n == 10:
        new = (chr(frame[3]), frame[4], chr(frame[5]), chr(frame[6]), chr(frame[7]))
        return (b"ACK", new) if valid(*new) else (b"NAK", state)
    if cmd == "K" and n > 6:
        keys[frame[3]] = frame[4:-2].decode("latin-1")
        print("key with HID code %d now outputs %r" % (frame[3], keys[frame[3]]), flush=True)
        return b"ACK", state
    return b"NAK", state


def main():
    parser = argparse.ArgumentParser(description="Keyboard encoder stand-in on a pseudo-terminal")
    parser.add_argument("port", nargs="?", default="/dev/ttyUSB0")
    parser.add_argument("--state", type=parse_state, default=parse_state("13A201"))
    args = parser.parse_args()
    state, keys = args.state, {}

    master, slave = pty.openpty()
    tty.setraw(slave)  # kept open, so the program can close and reopen the port
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print("encoder on %s" % args.port, flush=True)
    try:
        buf = b""
        while True:
            readable = select.select([master], [], [], 0.2)[0]
            if readable:
                buf += os.read(master, 512)
            frames = []
            while len(buf) >= 3 and len(buf) >= buf[2]:
                n = max(buf[2], 3)
                frames.append(buf[:n])
                buf = buf[n:]
            if buf and not readable:
                frames.append(buf)  # a frame that stopped short of its length
                buf = b""
            for frame in frames:
                reply, state = answer(frame, state, keys)
                print("read %s -> %s" % (frame.hex(" "), reply.decode()), flush=True)
                os.write(master, reply)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(args.port)


if __name__ == "__main__":
    main()
