#!/bin/sh
# Makes the test key pair for this deployment (uid mygiro_normal, protected by the passphrase
# whose base64 is Globals.GPGDKey) in $GNUPGHOME, or in gpg's default home when it is unset.
# No secret key is kept in the repository: runs and tests make their own with this script.
set -e
gpg --batch --list-secret-keys mygiro_normal >/dev/null 2>&1 && exit 0
gpg --batch --pinentry-mode loopback --passphrase PctGpgTest2025 \
    --quick-gen-key mygiro_normal future-default default never
