#!/usr/bin/python3
# Stands in for the software-update FTP server of the RCT Console (WSD9UpdateLib's WSD9FtpClient):
# Debian's python3-pyftpdlib serving one folder on 127.0.0.1, read-only, to one user. Directory
# listings come in the MS-DOS style that WSD9FtpFile reads ("MM-dd-yy  hh:mmAM  <DIR>|size  name").
# The folder holds the update zips, named Software_Vendor_Major-Minor-Build-Revision.zip as
# WSD9UpdateInfo parses them, each with its notes beside it (same name, .htm).
# Start: /usr/bin/python3 updateftp.py --port 2121 --folder updates --user USER --password PASSWORD
# (the values of Settings/AutoUpdate UpdateFolder, FtpUser and FtpPassword in winsd9.xml); stop: kill its pid.
import argparse
import os
import time

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class DosListingFS(AbstractedFS):
    """Lists the folder as an MS-DOS style FTP server does."""

    def format_list(self, basedir, listing, ignore_err=True):
        for basename in listing:
            try:
                st = self.lstat(os.path.join(basedir, basename))
            except OSError:
                if ignore_err:
                    continue
                raise
            stamp = time.strftime("%m-%d-%y  %I:%M%p", time.localtime(st.st_mtime))
            size = "<DIR>" if os.path.isdir(os.path.join(basedir, basename)) else str(st.st_size)
            line = "%s  %14s %s\r\n" % (stamp, size, basename)
            yield line.encode("utf8", self.cmd_channel.unicode_errors)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--folder", required=True)
    parser.add_argument("--user", required=True)
    parser.add_argument("--password", required=True)
    args = parser.parse_args()

    authorizer = DummyAuthorizer()
    authorizer.add_user(args.user, args.password, os.path.abspath(args.folder), perm="elr")
    handler = FTPHandler
    handler.authorizer = authorizer
    handler.abstracted_fs = DosListingFS
    server = FTPServer(("127.0.0.1", args.port), handler)
    server.serve_forever()


if __name__ == "__main__":
    main()
